/*
 * A static table of game tuning values with lookup helpers: hero base stats, quest id strings,
 * experience and score constants, bag item and bonus prices, pack unlock levels, and lists of
 * food, jewel, bonus and language ids. Other code reads these fields directly, so they serve as
 * shared configuration. Apart from RESPAWN_ENERGY_TIME they are static and not const, so a change
 * made at run time is seen everywhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class Info : MonoBehaviour {
    public const float RESPAWN_ENERGY_TIME = 900;
    /*Main params of hero*/
    public static int base_intellect = 0; //Повышает шанс запуска спецэффектов предметов

    public static int base_luck = 0; //Повышает ценность награды за уровень
	
	/// <summary>
	/// Each quest id equals its field name and is passed to Variables.QuestAddCount, as
	/// Hud.ChangeGold does for the gold quests.
	/// </summary>
	public static string quest_to_kill_10_monsters = "quest_to_kill_10_monsters";
	public static string quest_to_kill_50_monsters = "quest_to_kill_50_monsters";
	public static string quest_to_kill_100_monsters = "quest_to_kill_100_monsters";
	
	public static string quest_to_get_10_gold = "quest_to_get_10_gold";
	public static string quest_to_get_50_gold = "quest_to_get_50_gold";
	public static string quest_to_get_100_gold = "quest_to_get_100_gold";
	
	public static string quest_to_complete_10_levels = "quest_to_complete_10_levels";
	public static string quest_to_complete_50_levels = "quest_to_complete_50_levels";
	public static string quest_to_complete_100_levels = "quest_to_complete_100_levels";
	
	public static string quest_to_get_10_exp_level = "quest_to_get_10_exp_level";
	public static string quest_to_get_20_exp_level = "quest_to_get_20_exp_level";
	public static string quest_to_get_30_exp_level = "quest_to_get_30_exp_level";
	
	public static string quest_to_buy_10_bag_items = "quest_to_buy_10_bag_items";
	public static string quest_to_buy_20_bag_items = "quest_to_buy_20_bag_items";
	public static string quest_to_buy_30_bag_items = "quest_to_buy_30_bag_items";

    public static int base_lighting = 10;

    public static int base_max_exp = 100;//Требуемый опыт для перехода на уровень выше
    public static int exp_grow_value = 10;//Увеличивает требуемый для перехода на сл.уровень опыт

    //Опыт начисляемый за прохождение уровня
    public static int exp_at_one_star_after_compelet_level = 10;

    public static int begin_rotate_and_turn_level_num = 20;
    public static float treasury_need_levels = 10;//Кол-во пройденных уровней после которых собирается скорость для доступа
    public static float energy_spawn_in_level_chanse = 10;//На сколько процентов повышается шанс появления энергии

	public static int add_scores_by_completed_level_3_stars = 10;
    public static int add_scores_by_completed_quest = 100;
    public static int add_scores_by_level_up = 50;
	
	public static int max_food_for_chest_reward = 7;
	
	public static int food_1 = 1;
	public static int food_2 = 2;
	public static int food_3 = 5;
	
	/// <summary>
	/// The name and description come from the language table; the description key is the id with
	/// "_desc" appended.
	/// </summary>
	public static string GetBagItemName(string bag_item_id){
		return Langs.instance.GetWord(bag_item_id);
	}
	
	public static string GetBagItemDesc(string bag_item_id){
		return Langs.instance.GetWord(bag_item_id + "_desc");
	}
	
	/// <summary>
	/// Ids not listed cost 0. BonusStartLevel uses the separate bonus_extra_*_price fields below
	/// instead of this switch.
	/// </summary>
	public static int GetBagItemPrice(string bag_item_id){
		int price = 0;
		switch(bag_item_id){
		case "bonus_extra_coin":
			price = 1;
			break;
		case "bonus_extra_scroll_fire":
			price = 1;
			break;
		case "bonus_extra_key":
			price = 1;
			break;
		case "bonus_extra_steps":
			price = 1;
			break;
		case "bonus_extra_life":
			price = 1;
			break;
		case "bag_item_food_1":
			price = 1;
			break;
		case "bag_item_food_2":
			price = 2;
			break;
		case "bag_item_food_3":
			price = 3;
			break;
		}
		return price;
	}
	
	public static int bonus_extra_respawn_price = 5;
	public static int bonus_extra_steps_price = 2;
	public static int bonus_extra_steps_count = 10;
	public static int bonus_extra_coin_price = 2;
	public static int bonus_extra_key_price = 2;
	public static int bonus_extra_scroll_fire_price = 3;
	public static int bonus_extra_life = 2;
	
	/// <summary>
	/// Pack numbers outside 1 to 4 need level 1, the same as pack 1; for example, pack 3 needs
	/// experience level 15.
	/// </summary>
	public static int GetNeedExpLevelForPack(int pack_num){
		int need_exp_level = 1;
		switch(pack_num){
		case 1:
			need_exp_level = 1;
			break;
		case 2:
			need_exp_level = 7;
			break;
		case 3:
			need_exp_level = 15;
			break;
		case 4:
			need_exp_level = 24;
			break;
		}
		return need_exp_level;
	}
	
	/// <summary>
	/// Builds a pool in this order: foods (only when GlobalGame.use_food is set), then each bonus
	/// the save marks as owned, then five copies of "diamond". With food on and two bonuses, that
	/// gives 3 + 2 + 5 = 10 entries, half of them diamonds, which weights random picks.
	/// </summary>
	public static List<string> GetGoodsNames(){
		
		Variables vars = Saver.Instance.vars;
		
		List<string> goods = new List<string>();
		
		List<string> foods = GetFoodNames();
		List<string> bonus = new List<string>();
		
		if(vars.have_bonus_extra_coin) bonus.Add("bonus_extra_coin");
		if(vars.have_bonus_extra_scroll_fire) bonus.Add("bonus_extra_scroll_fire");
		if(vars.have_bonus_extra_key) bonus.Add("bonus_extra_key");
		if(vars.have_bonus_extra_life) bonus.Add("bonus_extra_life");
		
		if (GlobalGame.use_food) {
			foreach(string food in foods){
				goods.Add(food);
			}
		}
		
		foreach(string bonus_element in bonus){
			goods.Add(bonus_element);
		}

		for(int i = 0; i < 5; i++)
		{
			goods.Add("diamond");
		}
		
		return goods;
	}
	
	public static List<string> GetFoodNames(){
		List<string> foods = new List<string>();
		foods.Add("bag_item_food_1");
		foods.Add("bag_item_food_2");
		foods.Add("bag_item_food_3");
		return foods;
	}
	
	public static List<string> GetJewelsNames(){
		List<string> jewels = new List<string>();
		jewels.Add("jewel_1");
		jewels.Add("jewel_2");
		jewels.Add("jewel_3");
		jewels.Add("jewel_4");
		jewels.Add("jewel_5");
		jewels.Add("jewel_6");
		jewels.Add("jewel_7");
		return jewels;
	}
	
	/// <summary>
	/// This list includes bonus_extra_steps, which GetGoodsNames does not add.
	/// </summary>
	public static List<string> GetBonusNames(){
		List<string> bonus = new List<string>();
		bonus.Add("bonus_extra_coin");
		bonus.Add("bonus_extra_scroll_fire");
		bonus.Add("bonus_extra_key");
		bonus.Add("bonus_extra_steps");
		bonus.Add("bonus_extra_life");
		return bonus;
	}
	
	public static string GetRandomByList(List<string> list){
		if(list.Count > 0){
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count - 1 can be picked; an empty list returns string.Empty.
			return list[Random.Range(0, list.Count)];
		}
		return string.Empty;
	}
	
	public static string[] GetLangsNames(){
		string[] names = new string[]{
			"english",
			"german",
			"french",
			"koreana",
			"spanish",
			"schinese",
			"russian",
			"japanese"
		};
		return names;
	}
	
	/// <summary>
	/// An exact, case-sensitive match against the array, which GetLangsNames builds anew on each
	/// call.
	/// </summary>
	public static bool FindLang(string lang){
		string[] names = GetLangsNames();
		for(int i = 0; i < names.Length; i++){
			if(lang == names[i]) return true;
		}
		return false;
	}
}
