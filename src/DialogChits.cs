/*
 * A test panel that maps button names to direct edits of the saved variables, the global map, the
 * language and Steam achievement state. Several cases rebuild the global map rooms or call Init so
 * the edits show up right away.
 */
using UnityEngine;

public class DialogChits : DialogBase
{
    //links
    [SerializeField]
    private tk2dTextMesh txt_title;


    #region Buttons Actions
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        Variables v = Saver.Instance.vars;
        switch (btn_name)
        {
            case "btn_unlock_levels":
                // This toggles the unlock-all flag, then rebuilds the level rooms so locks redraw.
                v.test_is_unlock_levels = !v.test_is_unlock_levels;
                GlobalMap.Instance.ClearLevelRooms();
                GlobalMap.Instance.CreateLevelRooms();
                break;

            case "btn_delete_save":
                // After wiping the save, the rooms are rebuilt and the map re-initialised from the
                // empty data.
                v.Clear();
                GlobalMap.Instance.ClearLevelRooms();
                GlobalMap.Instance.CreateLevelRooms();
                GlobalMap.Instance.Init();
                break;

            case "btn_level":
                break;

            case "btn_add_ruby":
                v.diamonds += 1;
                break;

            case "btn_add_energy":
                // Energy is capped at max_energy.
                v.energy += 1;
                if (v.energy > v.max_energy)
                    v.energy = v.max_energy;
                break;

            case "btn_close":
                Close();
                break;

            case "btn_daily_reward":
                // Setting the last reward day to yesterday makes the daily reward due today. The
                // combo counts 0..4 and wraps to 0 after 4.
                int day = Variables.GetCurrentDay();
                v.reward_last_day = day - 1;
                v.reward_days_combo++;
                if (v.reward_days_combo > 4)
                    v.reward_days_combo = 0;
                DialogManager.Instance.ShowDialog("DialogDailyReward");
                break;

            case "btn_add_day":
                // This makes the daily reward due again without touching the combo or opening the
                // dialog.
                day = Variables.GetCurrentDay();
                v.reward_last_day = day - 1;
                break;

            case "btn_open_treasury":
                GlobalMap.Instance.OpenTreasuryLevel();
                break;

            case "btn_add_exp_level":
                v.exp_level++;
                Close();
                string type = string.Empty;

                // Only levels 2 to 4 set a tutorial type and unlock a feature. Levels 5 to 8
                // unlock a bonus and grant three of it. Any other level leaves type empty.
                switch (v.exp_level)
                {
                    case 2:
                        type = "tutor_inventory";
                        v.have_inventory = true;
                        break;
                    case 3:
                        type = "tutor_collections";
                        v.have_shop = true;
                        break;
                    case 4:
                        type = "tutor_quests";
                        v.have_quests = true;
                        break;
                    case 5:
                        v.have_bonus_extra_coin = true;
                        v.ChangeBagItem("bonus_extra_coin", 3);
                        break;
                    case 6:
                        v.have_bonus_extra_scroll_fire = true;
                        v.ChangeBagItem("bonus_extra_scroll_fire", 3);
                        break;
                    case 7:
                        v.have_bonus_extra_key = true;
                        v.ChangeBagItem("bonus_extra_key", 3);
                        break;
                    case 8:
                        v.have_bonus_extra_life = true;
                        v.ChangeBagItem("bonus_extra_life", 3);
                        break;

                }
                GlobalMap.show_tutor_type = type;
                // The panels are hidden instantly and then shown again so they refresh for the new
                // level.
                HUDGlobalMap.instance.FastHideMovingPanels();
                HUDGlobalMap.instance.ShowMovingPanels();
                break;
            
            case "btn_change_lang":
                string[] arr_langs = new string[] {
                    "english",
                    "german",
                    "french",
                    "koreana",
                    "spanish",
                    "schinese",
                    "russian",
                    "japanese"
                };

                // This cycles to the next language in the array and wraps around: "russian" (index
                // 6) becomes "japanese", and "japanese" becomes "english". A language not in the
                // array is left unchanged.
                for (int i = 0; i < arr_langs.Length; i++)
                {
                    if (Langs.lang == arr_langs[i])
                    {
                        int n = (i + 1) % arr_langs.Length;
                        Langs.lang = arr_langs[n];
                        Debug.Log(Langs.lang);
                        break;
                    }
                }
                break;
            
            case "btn_ru":
                Langs.lang = "russian";
                break;
            
            case "btn_en":
                Langs.lang = "english";
                break;

            //steam achievements

            case "btn_set_ach":
                // Steam calls run only on the Steam build once SteamManager is initialised.
                // StoreStats follows each change so it is sent.
                if (GlobalGame.is_steam && SteamManager.Initialized)
                {
                    Steamworks.SteamUserStats.SetAchievement(Info.quest_to_kill_100_monsters);
                    Steamworks.SteamUserStats.StoreStats();
                }
                break;

            case "btn_clear_ach":
                if (GlobalGame.is_steam && SteamManager.Initialized)
                {
                    Steamworks.SteamUserStats.ClearAchievement(Info.quest_to_kill_100_monsters);
                    Steamworks.SteamUserStats.StoreStats();
                }
                break;

            case "btn_load_ach":
                if (GlobalGame.is_steam && SteamManager.Initialized)
                {
                    bool is_ach = false;
                    // GetAchievement writes the unlocked state into is_ach.
                    Steamworks.SteamUserStats.GetAchievement(Info.quest_to_kill_100_monsters, out is_ach);
                    if (is_ach)
                    {
                        txt_title.text = "quest is completed";
                    }
                    else
                    {
                        txt_title.text = "quest is not completed";
                    }
                }
                break;
            case "btn_stop_anim":
                GlobalGame.stop_monsters_anim = true;
                break;
            case "btn_win_all_lvls":
                // Every level gets 3 stars, then Init redraws the map from the new data.
                for (int i = 0; i < v.levels_stars.Count; i++)
				{
                    v.levels_stars[i] = 3;
				}
                GlobalMap.Instance.Init();
                break;
        }
    }
    #endregion

}
