/*
 * Holds the static switches and values that the rest of the game reads to pick platform,
 * distribution and gameplay behaviour. All are plain mutable statics, apart from is_test, which is
 * read through a caching property.
 */
using UnityEngine;

public class GlobalGame {

	public static bool is_pc = true;
	
	//distribution flags
	public static bool is_kongregate = false;
	public static bool is_big_fish_games = false;
	private static bool _is_test = false;
	
	public static bool is_demo = false;
	public static bool is_editor = false;
	public static bool is_steam = false;
	
	//if mobile version
	public static bool is_mobile = false;
	public static bool is_android = false;
	public static bool is_ios = false;
	
	public static bool load_first_logo_from_data = true;
	
	//logic flags
	public static bool is_turning_level = true;
	public static bool playing_music = true;
	public static bool take_energy_before_play_level = true;
	public static bool open_treasury_on_global_map = true;
	public static bool open_treasury_by_energy = true;
	
	public static bool buying_rubies = false;
	public static bool use_food = false;
	public static bool stop_monsters_anim =  false;
	
	//others
	public static bool use_screenshot = true;
	public static int fast_first_levels_count = 4;
	
	//special for downlo
	public static bool load_sound_from_res = false;
	public static bool is_show_wiki_after_find_subobject = false;
	public static bool load_langs_from_other_path = false;
	
	//special for kongregate
	public static bool kongtest = false;
	
	//special for publisher
	public static bool show_dialog_start_level_in_global_map = false;
	
	//special for ReplayKit
	public static bool replay_kit_on = false;
	public static bool replay_kit_active = false;
	
	
	public static string version = "v 1.1.5";
	public static int play_level_num = -1;

	/// <summary>
	/// Once a true value has been seen it stays cached and XmlSaver is no longer read; while false,
	/// each read asks XmlSaver.instance again, so that object must exist whenever is_test is read.
	/// </summary>
	public static bool is_test {
		get {
			if(_is_test)return true;
			_is_test = XmlSaver.instance.is_test;
			return _is_test;
		}
	}
	
}
