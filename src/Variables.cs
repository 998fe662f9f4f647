/*
 * Holds the player's saved progress as plain fields. Parallel lists (bag_items/bag_counts, the
 * three quest lists, levels_stars/levels_exps) must stay index-aligned. Clear builds a new-game
 * state sized from StorageLevels. Energy refills one point per 900 seconds: Update ticks the
 * countdown each frame, PreSave stamps the clock and PostLoad credits the time spent away.
 * Reaching a quest goal notifies Level or GlobalMap and, on Steam, sets an achievement.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class Variables
{
	public int 			diamonds;

	public int 			energy;
	public int 			max_energy;

	public int 			exp_level;
	public int 			exp;
	public int 			max_exp;

	public int 			intellect;
	public int 			luck;
	public int 			lighting;

	public List<int> 	levels_stars = new List<int>();
	public List<int> 	levels_exps = new List<int>();

	public int 			score;

	/// <summary>
	/// Seconds left until the next energy point. Zero or less means no countdown is running, which
	/// is the state at full energy.
	/// </summary>
	public float 		second_delay_add_energy;

	/// <summary>
	/// GetCurrentTime value stamped by PreSave, read back by PostLoad.
	/// </summary>
	public int 			remembed_seconds;

	public bool 		test_is_unlock_levels;

	/// <summary>
	/// Paired by index with bag_counts; ChangeBagItem adds and removes entries in both together.
	/// </summary>
	public List<string> bag_items = new List<string>();
	public List<int>	bag_counts = new List<int>();

	public int 			reward_days_combo;
	public int 			reward_last_day;
	public bool			reward_first_show;

	public List<string> showed_objects = new List<string>();

	public List<string> quests_id = new List<string>();
	public List<int>	quests_count = new List<int>();
	public List<int>	quests_need_count = new List<int>();

	public bool 		sound_on;
	public bool 		music_on;

	public float		treasury_levels_completed;
	public int			treasury_level_num;
	
	public int			collection_num;
	public List<InfoCollection>	collections = new List<InfoCollection>();

	public bool			showing_daily_bonus;
	public string		lang = string.Empty;
	/// <summary>
	/// true means locked; Clear makes four packs with only the first unlocked.
	/// </summary>
	public List<bool>	lock_packs = new List<bool>();

	public bool	have_inventory;
	public bool have_shop;
	public bool have_quests;
	public bool have_treasury;
	public bool have_bonus_extra_coin;
	public bool have_bonus_extra_scroll_fire;
	public bool have_bonus_extra_key;
	public bool have_bonus_extra_life;
	public bool have_bonus_extra_steps;
	public bool have_bonus_extra_respawn;
	public bool have_jewels;

	public bool showed_tutor_shop;
	public List<string> ids_for_level_up = new List<string>();

	public bool showed_comics;

	public bool showed_first_level_without_global_map;
	
	public bool showed_completed_quest_completed_10_levels;
	public bool showed_completed_quest_completed_50_levels;
	public bool showed_completed_quest_completed_100_levels;

	public string custom_level = string.Empty;
	
	public List<string> dung_levels_names = new List<string>();
	public List<string> dung_levels_objs = new List<string>();
	public List<InfoDungLevel> dung_levels = new List<InfoDungLevel>();
	
	public Variables ()
	{

	}
	
	public void Clear()
	{
		Debug.Log ("Variables Clear");
		diamonds = 1;

		max_energy = 5;
		exp_level = 1;
		energy = max_energy;
		max_exp = Info.base_max_exp;
		exp = 0;

		intellect = Info.base_intellect;
		luck = Info.base_luck;
		lighting = Info.base_lighting;
		score = 0;
		levels_stars.Clear ();
		levels_exps.Clear ();

		// One entry per level, so StorageLevels.Instance must already hold its levels before Clear
		// runs.
		for (int i = 0; i < StorageLevels.Instance.levels.Count; i++)
		{
			levels_stars.Add (0);
			levels_exps.Add (0);
		}

		second_delay_add_energy = 0.0f;

		test_is_unlock_levels = false;

		bag_items.Clear ();
		bag_counts.Clear ();

		reward_days_combo = 0;
		reward_last_day = 0;
		reward_first_show = false;

		showed_objects.Clear ();

		quests_id.Clear ();
		quests_count.Clear ();
		quests_need_count.Clear ();
		
		// Each quest id is added with its target count at the same index. Completion-type and
		// exp-level targets are compared with derived values in QuestAddCount.
		quests_id.Add (Info.quest_to_kill_10_monsters);
		quests_need_count.Add (10);
		quests_id.Add (Info.quest_to_kill_50_monsters);
		quests_need_count.Add (50);
		quests_id.Add (Info.quest_to_kill_100_monsters);
		quests_need_count.Add (100);
		
		quests_id.Add (Info.quest_to_get_10_gold);
		quests_need_count.Add (10);
		quests_id.Add (Info.quest_to_get_50_gold);
		quests_need_count.Add (50);
		quests_id.Add (Info.quest_to_get_100_gold);
		quests_need_count.Add (100);
		
		quests_id.Add (Info.quest_to_complete_10_levels);
		quests_need_count.Add (10);
		quests_id.Add (Info.quest_to_complete_50_levels);
		quests_need_count.Add (50);
		quests_id.Add (Info.quest_to_complete_100_levels);
		quests_need_count.Add (100);
		
		quests_id.Add (Info.quest_to_get_10_exp_level);
		quests_need_count.Add (10);
		quests_id.Add (Info.quest_to_get_20_exp_level);
		quests_need_count.Add (20);
		quests_id.Add (Info.quest_to_get_30_exp_level);
		quests_need_count.Add (30);
		
		quests_id.Add (Info.quest_to_buy_10_bag_items);
		quests_need_count.Add (10);
		quests_id.Add (Info.quest_to_buy_20_bag_items);
		quests_need_count.Add (20);
		quests_id.Add (Info.quest_to_buy_30_bag_items);
		quests_need_count.Add (30);
		
		// Progress counts are added after the ids so all three quest lists end up the same length.
		for (int i = 0; i < quests_id.Count; i++)
		{
			quests_count.Add (0);
		}

		sound_on = true;
		music_on = true;

		treasury_levels_completed = 0.0f;
		treasury_level_num = -1;

		collections.Clear ();
		collection_num = 0;

		showing_daily_bonus = false;

		lang = "en";

		lock_packs.Clear ();
		for (int i = 0; i < 4; i++)
		{
			lock_packs.Add (true);
		}

		lock_packs [0] = false;

		have_inventory = false;
		have_shop = false;
		have_quests = false;
		have_treasury = false;
		have_jewels = false;
		have_bonus_extra_coin = false;
		have_bonus_extra_scroll_fire = false;
		have_bonus_extra_key = false;
		have_bonus_extra_steps = false;
		have_bonus_extra_life = false;
		
		showed_tutor_shop = false;
		showed_comics = false;
		showed_first_level_without_global_map = false;
		
		showed_completed_quest_completed_10_levels = false;
		showed_completed_quest_completed_50_levels = false;
		showed_completed_quest_completed_100_levels = false;

		ids_for_level_up.Clear ();
		ids_for_level_up.Add ("tutor_inventory");
		ids_for_level_up.Add ("tutor_collections");
		ids_for_level_up.Add ("tutor_quests");
		ids_for_level_up.Add ("tutor_treasury");
		ids_for_level_up.Add ("bonus_extra_coin");
		ids_for_level_up.Add ("bonus_extra_scroll_fire");
		ids_for_level_up.Add ("bonus_extra_key");
		ids_for_level_up.Add ("bonus_extra_life");

		custom_level = string.Empty;
		
		dung_levels_names.Clear ();
		dung_levels_objs.Clear ();
	}

	public void PostLoad()
	{
		// Time away in seconds, passed to InitEnergy to credit energy earned while the game was
		// closed.
		float past_second = GetCurrentTime () - remembed_seconds;
		
		InitEnergy (past_second);
	}

	public void PreSave()
	{
		remembed_seconds = GetCurrentTime ();
	}

	public void Update()
	{
		UpdateEnergy ();   
	}

	/// <summary>
	/// Seconds since 1 January 2000, so time away is right across months. For example, 3 January
	/// 2000 at 10:00:05 gives 5 + 0 + 36000 + 172800 = 208805.
	/// </summary>
	public static int GetCurrentTime()
	{
		DateTime dt = System.DateTime.Now;
		int sec = dt.Second;
		int min = dt.Minute;
		int hour = dt.Hour;
		int day = (dt.Date - new DateTime(2000, 1, 1)).Days;
		return sec + min * 60 + hour * 60 * 60 + day * 60 * 60 * 24;
	}

	public static int GetCurrentDay()
	{
		DateTime dt = System.DateTime.Now;
		return dt.DayOfYear;
	}

	/// <summary>
	/// Does nothing until quests are unlocked, and skips quests already at their target. Completion
	/// quests take the count of starred levels, and exp quests take exp_level; only other quests
	/// add the given amount. Example: need 10, count 8, add 5 gives 13, which is clamped to 10 and
	/// reported once, since later calls skip it.
	/// </summary>
	public void QuestAddCount(string quest, int add)
	{
		if (have_quests == false)
		{
			return;
		}

		for (int q = 0; q < quests_id.Count; q++)
		{
			if (quests_id[q] != quest)
				continue;

			int count = quests_count [q];
			int need = quests_need_count [q];

			if (count < need)
			{
				count += add;
				
				if (quest == Info.quest_to_complete_10_levels ||
				    quest == Info.quest_to_complete_50_levels ||
				    quest == Info.quest_to_complete_100_levels)
				{
					count = CountCompletedLevel ();
				}
				else if (quest == Info.quest_to_get_10_exp_level ||
				         quest == Info.quest_to_get_20_exp_level ||
				         quest == Info.quest_to_get_30_exp_level)
				{
					count = exp_level;
				}

				if (count >= need)
				{
					count = need;
					AddScore(Info.add_scores_by_completed_quest);

					if (Level.Instance)
					{
						Level.Instance.QuestCompleted (quest);
					}
					else if (GlobalMap.Instance)
					{
						GlobalMap.Instance.QuestCompleted (quest);
					}

					// steam achievement
					if (GlobalGame.is_steam && SteamManager.Initialized)
					{
						if (SteamManager.Initialized) 
						{
							Steamworks.SteamUserStats.SetAchievement(quest);
							Steamworks.SteamUserStats.StoreStats();
						}

						SocialStuff.ReportAchievement(quest, 100);
					}
				}

				quests_count[q] = count;
			}
		}
	}

	public bool QuestCheck(string quest)
	{
		for (int q = 0; q < quests_id.Count; q++)
		{
			if (quests_id[q] == quest && quests_count[q] >= quests_need_count[q])
			{
				return true;
			}
		}
		
		return false;
	}

 	/// <summary>
 	/// Levels up at most once per call, and only when exp goes strictly above max_exp. Example: max
 	/// 100, exp 90, add 30 gives 120, leaving exp 20 and level + 1. A larger gain can leave exp
 	/// above the new max.
 	/// </summary>
 	public void AddExp(int add_exp)
	{
		exp += add_exp;
		
		if (exp > max_exp)
		{
			exp -= max_exp;
			exp_level++;
			max_exp += Info.exp_grow_value;
		}
	}

	/// <summary>
	/// Example: 300 s pending and 2000 s away gives -1700. That credits 1 point for the pending one
	/// plus 1700 / 900 = 1 more, clamped to max_energy. The leftover seconds are dropped and the
	/// timer is set to 0, so Update restarts a fresh 900 s if energy is still below max.
	/// </summary>
	private void InitEnergy(float past_second)
	{
		second_delay_add_energy -= past_second;
		// Keeps the countdown at most 900 s when past_second is negative.
		if (second_delay_add_energy >= Info.RESPAWN_ENERGY_TIME)
		{
			second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
		}

		if (second_delay_add_energy < 0.0f)
		{
			energy++;
			if (energy > max_energy)
			{
				energy = max_energy;
			}

			float s = -second_delay_add_energy;
			int add_energy = (int)(s / Info.RESPAWN_ENERGY_TIME);
			energy += add_energy;
			if (energy > max_energy)
			{
				energy = max_energy;
			}

			second_delay_add_energy = 0.0f;
		}

		if (EnergyPanel.Instance)
		{
			EnergyPanel.Instance.Draw();
		}
	}

	/// <summary>
	/// Runs every frame and adds one point each time the 900 s countdown crosses zero.
	/// </summary>
	private void UpdateEnergy()
	{
		if (second_delay_add_energy > 0.0f)
		{
			second_delay_add_energy -= Time.deltaTime;
			if (second_delay_add_energy < 0.0f)
			{
				second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
				ChangeEnergy(1);

				if (EnergyPanel.Instance)
				{
					EnergyPanel.Instance.Draw();
				}
			}
		}

		// Restarts the countdown whenever it has ended and energy is still below max.
		if (second_delay_add_energy <= 0.0f && energy < max_energy)
		{
			second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
		}
	}

	/// <summary>
	/// Clamps energy to 0..max_energy. Full energy stops the timer; otherwise a timer is started if
	/// none is running.
	/// </summary>
	public void ChangeEnergy(int e)
	{
		energy += e;

		if (energy < 0)
		{
			energy = 0;
		}

		if (energy > max_energy)
		{
			energy = max_energy;
		}

		if (EnergyPanel.Instance)
		{
			EnergyPanel.Instance.Draw();
		}

		if (energy == max_energy)
		{
			second_delay_add_energy = 0.0f;
		}

		if (second_delay_add_energy <= 0.0f && energy < max_energy)
		{
			second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
		}
	}
	
	public int GetBagItemIndex(string item)
	{
		for (int i = 0; i < bag_items.Count; i++)
		{
			if (bag_items[i] == item)
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Items are recognised by substring, so any id containing "food" or "jewel" is affected. An
	/// existing entry is removed from both lists once its count drops to zero or below.
	/// </summary>
	public void ChangeBagItem(string item, int count)
	{
		if (GlobalGame.use_food == false && item.IndexOf ("food") >= 0)
		{
			return;
		}
		
		if (item.IndexOf ("jewel") >= 0 && count > 0)
		{
			AddScore (10);
		}
		
		int ind = GetBagItemIndex (item);
		
		if (ind >= 0)
		{
			bag_counts[ind] += count;
			
			if (bag_counts[ind] <= 0)
			{
				bag_items.RemoveAt (ind);
				bag_counts.RemoveAt(ind);
			}
		}
		else
		{
			bag_items.Add (item);
			bag_counts.Add (count);
		}
	}

	/// <summary>
	/// Returns 0 for items not in the bag.
	/// </summary>
	public int GetBadItemCount(string item)
	{
		int ind = GetBagItemIndex(item);
		
		if (ind >= 0)
		{
			return bag_counts[ind];
		}
		
		return 0;
	}

	public int GetStarsCount()
	{
		int stars_count = 0;
		for (int i = 0; i < levels_stars.Count; i++)
		{
			stars_count += levels_stars[i];
		}

		return stars_count;
	}

	/// <summary>
	/// Derived from stars, not from the exp field: 25 stars with max_exp 100 gives 250 / 100 + 1 =
	/// level 3.
	/// </summary>
	public int GetExpLevel()
	{
		int exp_value = GetStarsCount () * Info.exp_at_one_star_after_compelet_level;
		int level = 1 + exp_value / max_exp;

		return level;
	}

	/// <summary>
	/// Same star-based value, remainder only: 250 % 100 = 50.
	/// </summary>
	public int GetExp()
	{
		int exp_value = GetStarsCount () * Info.exp_at_one_star_after_compelet_level;
		exp_value = exp_value % max_exp;

		return exp_value;
	}

	/// <summary>
	/// Matches by substring and keeps bag order, so this list pairs by index with
	/// GetBagItemsCountsByType for the same type.
	/// </summary>
	public List<string> GetBagItemsByType(string type)
	{
		List<string> l = new List<string> ();

		for (int i = 0; i < bag_items.Count; i++)
		{
			if (bag_items[i].IndexOf(type) >= 0)
				l.Add (bag_items[i]);
		}

		return l;
	} 

	public List<int> GetBagItemsCountsByType(string type)
	{
		List<int> l = new List<int> ();
		
		for (int i = 0; i < bag_items.Count; i++)
		{
			if (bag_items[i].IndexOf(type) >= 0)
				l.Add (bag_counts[i]);
		}
		
		return l;
	} 

	public void ChangeRubies(int value)
	{
		diamonds += value;
		if (diamonds < 0)
		{
			diamonds = 0;
		}
	}


	/// <summary>
	/// A level counts as completed once it has at least one star.
	/// </summary>
	public int CountCompletedLevel()
	{
		int count = 0;
		for (int i = 0; i < levels_stars.Count; i++)
		{
			if (levels_stars[i] > 0)
				count++;
		}
		
		return count;
	}

	public void AddScore(int value)
	{
		score += value;
	}
}
