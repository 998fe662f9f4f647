/*
 * Bridges game quests to the platform's Social API. Init signs in the local user and, on success,
 * reports each quest that saved progress already marks complete, at 100 percent. ReportAchievement
 * finds a quest's index in gameAchId and reports the platformAchId entry at that same index, so
 * the two arrays must keep the same length and order. ReportScore posts a score to one fixed
 * leaderboard. Both callbacks log only on success.
 */
using UnityEngine;



public class SocialStuff {
    private static readonly string[] gameAchId = new string[] {
        "quest_to_kill_10_monsters",
        "quest_to_kill_50_monsters",
        "quest_to_kill_100_monsters",
        "quest_to_get_10_gold",
        "quest_to_get_50_gold",
        "quest_to_get_100_gold",
        "quest_to_complete_10_levels",
        "quest_to_complete_50_levels",
        "quest_to_complete_100_levels",
        "quest_to_complete_100_levels_3_stars",
        "quest_to_get_10_exp_level",
        "quest_to_get_20_exp_level",
        "quest_to_get_30_exp_level",
        "quest_to_buy_10_bag_items",
        "quest_to_buy_20_bag_items",
        "quest_to_buy_30_bag_items"
        };

    private static readonly string leaderboardId = "XXXX";
        
    public static void Init()
    {
        Debug.Log("!!!SocialStuff: Init");

            // After sign-in succeeds, each quest that is already complete is reported as full
            // progress (100 percent). This brings the platform in line with saved progress.
            Social.localUser.Authenticate( ( bool authenticated ) =>
            {
                if (authenticated && Social.localUser.authenticated) 
                {
                    foreach (var quest in gameAchId) 
                    {
                        var v = Saver.Instance.vars;
                        if (v.QuestCheck(quest))// условие включения выполнения
                            ReportAchievement(quest, 100);
                    }
                }
            });
    }

    /// <summary>
    /// Entry i is the platform id for game quest i; here the two lists hold the same strings.
    /// </summary>
    private static readonly string[] platformAchId = new string[] {
        "quest_to_kill_10_monsters",
        "quest_to_kill_50_monsters",
        "quest_to_kill_100_monsters",
        "quest_to_get_10_gold",
        "quest_to_get_50_gold",
        "quest_to_get_100_gold",
        "quest_to_complete_10_levels",
        "quest_to_complete_50_levels",
        "quest_to_complete_100_levels",
        "quest_to_complete_100_levels_3_stars",
        "quest_to_get_10_exp_level",
        "quest_to_get_20_exp_level",
        "quest_to_get_30_exp_level",
        "quest_to_buy_10_bag_items",
        "quest_to_buy_20_bag_items",
        "quest_to_buy_30_bag_items"
    };

    public static int GetId(string ach)
    {
        // Returns -1 for an unknown name; the comparison is exact and case-sensitive.
        return System.Array.FindIndex(gameAchId, delegate(string id) { return id == ach; });
    }
    
	public static void ReportAchievement(string quest, double progress)
    {   
        int id = GetId(quest); 
        // Unknown quests are dropped without any report.
        if (id < 0)
            return;
        Social.ReportProgress(platformAchId[id], progress, ( bool res )  => {
            
                if (res)
                {
                    Debug.Log("report achivement ok!");
                }

            }
        );
    }

    public static void ReportScore(long s)
    {
        // A failed report is silent; only success is logged.
        Social.ReportScore(s, leaderboardId, (bool res) => {
            if(res)
            {
                Debug.Log("report score ok!");
            }
        });   
    }




}
