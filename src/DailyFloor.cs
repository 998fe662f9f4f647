/*
 * Spawns a row of DailyReward chests centred under reward_pos and forwards show, open and close
 * calls to each chest in list order. SetFade and SetTxtDayN each arm a linear tween that Update
 * advances every frame. A tween with time 0 or less is idle and is reset to 0 when it finishes.
 * The "Day N" text tween interpolates the label's alpha.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyFloor : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite fade;
    [SerializeField]
    private Text txt_days;
    [SerializeField]
    private GameObject reward_pos;
    [SerializeField]
    private GameObject pref_daily_reward;
    public GameObject hero_pos;


    private List<DailyReward> rewards = new List<DailyReward>();

    //fading params
    private float fade_start;
    private float fade_finish;
    private float fade_timer;
    private float fade_time;

    //textday params
    private float txt_start;
    private float txt_finish;
    private float txt_timer;
    private float txt_time;

    public void CreateDailyRewards(int count)
    {
        float step = 30;

        for (int i = 0; i < count; i++)
        {
            Vector3 spawn_pos = new Vector3();

            // This centres the row on x = 0. For example, with count 3 and step 30: i=0 gives
            // 0-45+15 = -30, i=1 gives 0, and i=2 gives 30.
            float posX = step * i - (count * step) / 2 + (step / 2);
            float posY = 0;
            spawn_pos.x = posX;
            spawn_pos.y = posY;

            GameObject go = Instantiate(pref_daily_reward, spawn_pos, Quaternion.identity) as GameObject;

            DailyReward dr = null;
            if (go)
                dr = go.GetComponent<DailyReward>();

            if (dr)
            {
                dr.transform.SetParent(reward_pos.transform);
                // The world spawn position is replaced by the same x,y as a local offset once the
                // chest is parented to reward_pos.
                dr.transform.localPosition = new Vector3(posX, posY);
                rewards.Add(dr);
            }
        }
    }

    public void ShowRewards(float delay)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            // The chests are staggered 0.2 s apart; a delay of 1 gives 1.0, 1.2, 1.4 s and so on.
            rewards[i].ShowReward(delay + i * 0.2f);
        }
    }

    public void SetFade(float st, float fn, float tm)
    {
        fade_start = st;
        fade_finish = fn;
        fade_time = tm;
        fade_timer = 0;
    }

    /// <summary>
    /// The "Day " prefix is fixed; only the number part comes from the caller.
    /// </summary>
    public void SetTxtDayN(float st, float fn, float tm, string txt)
    {
        txt_days.text = "Day " + txt;

        txt_start = st;
        txt_finish = fn;
        txt_time = tm;
        txt_timer = 0;
    }

    public void OpenAllChests()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].OpenChest();
        }
    }

    public void CloseAllChests()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].CloseChest();
        }
    }

    private void UpdateFade()
    {
        if (fade_time <= 0)
            return;

        fade_timer += Time.deltaTime;
        float t = fade_timer / fade_time;

        if (t > 1f)
            t = 1f;

        if (t >= 1f)
        {
            fade_time = 0;
        }
    }

    private void UpdateTxtDayN()
    {
        if (txt_time <= 0)
            return;

        txt_timer += Time.deltaTime;
        float t = txt_timer / txt_time;

        if (t > 1f)
            t = 1f;

        // This is a linear alpha blend: st 0, fn 1, tm 2 s gives alpha 0.5 after one second.
        float cur_alpha = txt_start + (txt_finish - txt_start) * t;

        Color txt_color = txt_days.color;
        txt_color.a = cur_alpha;
        txt_days.color = txt_color;

        if (t >= 1f)
        {
            txt_time = 0;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateFade();
        UpdateTxtDayN();
    }
}
