/*
 * A chest that reveals one random reward after a delay. ShowReward only arms a countdown. Update
 * counts it down and, once it expires, calls ShowRandomReward a single time. That method picks a
 * reward name, shows its sprite, plays the popup effect, hides both chest states and credits the
 * item to the saved variables.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyReward : MonoBehaviour
{
    [SerializeField]
    private FxPopup fx_reward_popup;
    [SerializeField]
    private GameObject chest_close;
    [SerializeField]
    private GameObject chest_open;
    public tk2dSprite sprite;

    private float delay;
    private bool show;

    // Use this for initialization
    private void Start()
    {
    }

    public void OpenChest()
    {
        chest_close.SetActive(false);
        chest_open.SetActive(true);
        sprite.gameObject.SetActive(false);
    }

    public void CloseChest()
    {
        chest_close.SetActive(true);
        chest_open.SetActive(false);
        sprite.gameObject.SetActive(false);
    }

    public void ShowReward()
    {
        ShowReward(0);
    }

    public void ShowReward(float _delay)
    {
        delay = _delay;
        show = true;
    }

    private void ShowRandomReward()
    {
        string type = string.Empty;
        int count = 1;

        List<string> rewards = new List<string>();
        rewards.Add("diamond");
        rewards.Add("jewel_1");
        rewards.Add("jewel_2");
        rewards.Add("jewel_3");
        rewards.Add("jewel_4");
        rewards.Add("jewel_5");
        rewards.Add("jewel_6");
        rewards.Add("jewel_7");
        
        // Food items join the pool only off PC. That gives 8 equally likely names on PC and 11
        // elsewhere.
        if (!GlobalGame.is_pc)
        {
        rewards.Add("bag_item_food_1");
        rewards.Add("bag_item_food_2");
        rewards.Add("bag_item_food_3");
        }

        // Random.Range with int bounds excludes the maximum, so the index stays within the list.
        type = rewards[Random.Range(0, rewards.Count)];

        sprite.SetSprite(type);
        fx_reward_popup.Play();

        chest_close.SetActive(false);
        chest_open.SetActive(false);
        sprite.gameObject.SetActive(true);

        switch (type)
        {
            case "diamond":
                Saver.Instance.vars.diamonds += count;
                // Only diamonds are drawn at double scale; other rewards keep the sprite's current
                // scale.
                sprite.transform.localScale = Vector3.one * 2f;
                break;

            case "bag_item_food_1":
            case "bag_item_food_2":
            case "bag_item_food_3":
                Saver.Instance.vars.ChangeBagItem(type, 1);
                break;
        }

        // Every name containing "jewel" (jewel_1 to jewel_7) goes into the bag, in addition to the
        // switch above.
        if (type.IndexOf("jewel") >= 0)
        {
            Saver.Instance.vars.ChangeBagItem(type, 1);
        }
    }

    private void Update()
    {
        if (show)
        {
            // The reward fires on the first frame where the delay is no longer positive; clearing
            // show limits it to once per ShowReward call.
            if (delay > 0)
            {
                delay -= Time.deltaTime;
            }
            else
            {
                ShowRandomReward();
                show = false;
            }
        }
    }

}
