/*
 * A chest dialog. Show picks the reward name up front and sets its sprite while keeping it hidden.
 * Pressing btn_open credits that reward once, swaps the chest sprites, plays sounds and runs
 * FlyingReward. FlyingReward moves the reward out of the chest over 1 s, then closes the dialog
 * 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogChestReward : DialogBase
{
    //links
    [SerializeField] 
    private tk2dSprite chest_close;
    [SerializeField] 
    private tk2dSprite chest_open;
    [SerializeField] 
    private tk2dSprite image_reward;
    [SerializeField]
    private ParticleSystem fx_particles;
    [SerializeField]
    private GameObject btn_open;

    private string reward = string.Empty;

    private bool is_opened;

    #region Show / Hide

    public override void Show()
    {
        base.Show();
        Variables v = Saver.Instance.vars;

        image_reward.gameObject.SetActive(false);

        // A level counts as a tutorial when its level_help text is non-empty.
        bool is_tutor = false;
        if (Level.Instance != null && Level.Instance.current_info_level != null && Level.Instance.current_info_level.level_help != string.Empty)
        {
            is_tutor = true;
        }

        int food_count = 0;
        // food_count is a weighted total: each food item's bag count times its Info value, summed
        // over the three types.
        food_count += v.GetBadItemCount("bag_item_food_1") * Info.food_1;
        food_count += v.GetBadItemCount("bag_item_food_2") * Info.food_2;
        food_count += v.GetBadItemCount("bag_item_food_3") * Info.food_3;

        // Food can drop only when food is enabled, the level is not a tutorial and the player's
        // food total is under the cap; otherwise a jewel is always chosen.
        if (GlobalGame.use_food && !is_tutor && food_count < Info.max_food_for_chest_reward)
        {
            // These are cumulative thresholds 31, 52, 64, 100 over a roll of 1..100. They give 31%
            // food_1, 21% food_2, 12% food_3 and 36% jewel. For example, a roll of 40 yields
            // food_2.
            int droprate_jar_1 = 31;
            int droprate_jar_2 = droprate_jar_1 + 21;
            int droprate_jar_3 = droprate_jar_2 + 12;
            int droprate_rubin = droprate_jar_3 + 36;

            int random = Random.Range(1, droprate_rubin + 1);
            if (random <= droprate_jar_1)
            { 
                reward = "bag_item_food_1";
            }
            else
            {
                if (random <= droprate_jar_2)
                {
                    reward = "bag_item_food_2";
                }
                else
                {
                    if (random <= droprate_jar_3)
                    {
                        reward = "bag_item_food_3";
                    }
                    else
                    {
                        if (random <= droprate_rubin)
                        {
                            reward = DialogCollections.GetJewelForPutDown();
                        }
                    }
                }
            }
        }
        else
        {
            reward = DialogCollections.GetJewelForPutDown();
        }

        // This fallback guarantees a valid sprite name if no branch assigned one.
        if (reward == string.Empty)
        {
            reward = "bag_item_food_1";
        }

        image_reward.SetSprite(reward);
    }

    #endregion

    #region Buttons Actions
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_open":
                OpenChest();
                break;
        }
    }
    #endregion

    private void OpenChest()
    {
        // The guard grants the reward and starts the animation only once, even if the button is
        // pressed repeatedly.
        if (is_opened)
            return;

        is_opened = true;

        btn_open.SetActive(false);

        Level.PlaySound("Door");
        Level.PlaySound("Beads");

        // The item is credited immediately, before the animation plays.
        Saver.Instance.vars.ChangeBagItem(reward, 1);

        chest_close.gameObject.SetActive(false);
        chest_open.gameObject.SetActive(true);

        StartCoroutine(FlyingReward());
    }

    private IEnumerator FlyingReward()
    {
        float timer = 0;
        float time = 1;
        
        // The reward flies from the chest's position to where the image was laid out, keeping the
        // image's own z.
        Vector3 finish = image_reward.transform.localPosition;
        Vector3 start = chest_close.transform.localPosition;
        start.z = finish.z;

        image_reward.transform.localPosition = finish;

        image_reward.gameObject.SetActive(true);

        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);

            float t_move = Easing.EaseOutExpo(t, 0, 1, 1);
            image_reward.transform.localPosition = start + (finish - start) * t_move;
            
            float rgb = 0;
            // rgb stays 0 for the first half, then follows a sine bump that peaks at 0.5 when t =
            // 0.75 and returns to 0 at t = 1.
            if (t >= 0.5f)
            {
                rgb = 0.5f * Mathf.Sin((t - 0.5f) / 0.5f * Mathf.PI);
            }

            float alpha = 1f;
            if (t <= 0.1f)
            {
                // The sprite fades in over the first 10% of the flight, which is 0.1 s.
                alpha = t / 0.1f;
            }

            Color rgba = image_reward.color;
            rgba.r = rgb;
            rgba.g = rgb;
            rgba.b = rgb;
            rgba.a = alpha;
            image_reward.color = rgba;


            // The scale pulses with rgb as 1 + rgb*0.3, peaking at 1.15 when t = 0.75.
            image_reward.transform.localScale = Vector3.one * (1f + (rgb * 0.15f / 0.5f));

            yield return null;
        }

        // Close runs through Invoke by name after 0.1 s and is skipped if a show or hide is still
        // running.
        Invoke("Close", 0.1f);
    }

}
