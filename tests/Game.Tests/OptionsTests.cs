// J18 options, J19 wiki, J20 tutorial help, J21 test mode, J23 languages: from the map, through the
// Player; and the rules they rest on (wiki visibility, the language cycle, the delete-save reset).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class OptionsTests
{
	/// <summary>
	/// The waits and the click that take the map past its logo dialog.
	/// </summary>
	static readonly string[] logo = { "wait 2.5", "click DialogLogo(Clone)", "wait 2" };

	/// <summary>The map, on a copy of the data with test mode and the language set when asked.</summary>
	static Session Map(bool test = false, string lang = "english")
	{
		Session s = new Session();
		// The data is only copied when something must change; then every "false" value in
		// parameters.xml becomes the test flag and every "english" becomes lang. Map(true,
		// "russian") turns "false" into "true" and english into russian; Map(false, "german")
		// rewrites "false" as "false", so only the language changes.
		if (test || lang != "english")
		{
			string p = Path.Combine(s.CopyData(), "parameters.xml");
			File.WriteAllText(p, File.ReadAllText(p).Replace("\"false\"", "\"" + test.ToString().ToLower() + "\"").Replace("english", lang));
		}
		// The scene starts after the edit, so the changed parameters are the ones read.
		s.Start("GlobalMap");
		return s;
	}

	[Fact]
	public void OptionsSaveSoundAndMusicSwitchFullScreenOpenCreditsAndShowTheVersion()
	{
		using Session s = Map();
		s.Run(logo);
		string shown = s.Run("click btn_options", "wait 1", "show DialogOptions");
		Assert.Contains("txt_version (0, 0) text=\"v 1.1.5nl\"", shown);
		Assert.DoesNotContain("btn_delete_save", shown); // not on PC
		// After the three switches music is off, both volumes are 0 and windowed mode uses 960 by
		// 540; switching back to full screen keeps the width 960.
		s.Run("click btn_sound", "click btn_music", "click btn_full_screen");
		Assert.Equal((false, 0f, 0f), (Saver.Instance.vars.music_on, SoundManager.Instance.volume_sound, SoundManager.Instance.volume_music));
		Assert.Equal((false, 960, 540), (Screen.fullScreen, Screen.currentResolution.width, Screen.currentResolution.height));
		s.Run("click btn_full_screen");
		Assert.Equal((true, 960), (Screen.fullScreen, Screen.currentResolution.width));
		Assert.Contains("DialogCredits", s.Run("click btn_credits", "wait 1", "show DialogManager"));
		Assert.DoesNotContain("DialogCredits", s.Run("click DialogCredits/btn_close", "wait 1", "show DialogManager"));
		// Quit only sets Host.quit_requested; the session is quit by hand and restarted to show
		// the sound setting was saved.
		s.Run("click DialogOptions/btn_quit");
		Assert.True(Host.quit_requested);
		s.Quit();
		s.Start("GlobalMap");
		Assert.Contains("sound_off", s.Run(logo[0], logo[1], logo[2], "click btn_options", "wait 1", "show DialogOptions"));
		Assert.False(Saver.Instance.vars.sound_on);
		s.Run("click btn_comics", "wait 3");
		Assert.Equal("Comics", Host.active_scene);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void DeleteSaveAsksAndOnYesResetsTheSaveAndStartsAFreshGameFromTheLogo()
	{
		using Session s = Map();
		Variables v = Saver.Instance.vars;
		v.levels_stars[0] = 3;
		v.showed_comics = true;
		// Turning is_pc off makes the options show btn_delete_save.
		GlobalGame.is_pc = false; // the button is there on mobile builds
		s.Run(logo);
		Assert.Contains("Delete all progress?", s.Run("click btn_options", "wait 1", "click btn_delete_save", "wait 1", "show DialogConfirmation"));
		// No keeps the save, so level 0 keeps its 3 stars.
		s.Run("click DialogConfirmation/btn_no", "wait 1", "click btn_delete_save", "wait 1");
		Assert.Equal(3, v.levels_stars[0]);
		// Yes resets the save and returns to Logo; with showed_comics reset, the fresh game then
		// goes on to Comics.
		s.Run("click DialogConfirmation/btn_yes", "wait 2");
		Assert.Equal("Logo", Host.active_scene);
		s.Run("wait 9");
		Assert.Equal("Comics", Host.active_scene);
		// Read through Saver.Instance rather than the v captured before the reset.
		Assert.Equal(0, Saver.Instance.vars.levels_stars[0]);
	}

	[Fact]
	public void TheWikiPagesThroughTheObjectsHidingThoseNeverSeenUnlessAllAreUnlocked()
	{
		using Session s = Map();
		Variables v = Saver.Instance.vars;
		v.showed_objects.Add("Skeleton");
		string page = s.Run(logo[0], logo[1], logo[2], "click btn_options", "wait 1", "click btn_wiki", "wait 1", "show DialogWiki");
		// The wiki opens on Ladder, page 1 of 24, with no play button from the options, and
		// showing the page marks Ladder as seen.
		Assert.Contains("txt_name (0, 0) text=\"Ladder\"", page);
		Assert.Contains("text=\"1 / 24\"", page);
		Assert.DoesNotContain("btn_play", page);
		Assert.Contains("Ladder", v.showed_objects);
		page = s.Run("click btn_next", "wait 0.5", "show DialogWiki");
		// Door was never seen, so its page hides the name as ". . ." and shows the sprite at alpha
		// 0.80.
		Assert.Contains("txt_name (0, 0) text=\". . .\"", page);
		Assert.Contains("sprite=Door alpha=0.80", page);
		Assert.Contains("text=\"Skeleton\"", s.Run("click btn_next", "wait 0.5", "show DialogWiki"));
		DialogWiki wiki = GameObject.Find("DialogWiki").GetComponent<DialogWiki>();
		// unlock_all_objects shows every name, so going back now names Door.
		wiki.unlock_all_objects = true;
		Assert.Contains("text=\"Door\"", s.Run("click btn_prev", "wait 0.5", "show DialogWiki"));
		// Turning back from page 2 to page 1 plays TurnPage; on page 1 btn_prev turns nothing.
		Assert.Contains("TurnPage", s.Run("click btn_prev"));
		Assert.DoesNotContain("TurnPage", s.Run("click btn_prev", "wait 0.5")); // the first page stays
		Assert.DoesNotContain("DialogWiki", s.Run("click DialogWiki/btn_close", "wait 1", "show DialogManager"));
		// As the level opens it: the start wiki keeps its play button, the options' one shows the last seen.
		wiki = DialogManager.Instance.ShowDialog<DialogWiki>("DialogWiki");
		wiki.need_show_btn_play = true;
		wiki.ShowObject("Door");
		Assert.Contains("btn_play", s.Run("wait 0.5", "show DialogWiki"));
		// need_show_btn_play keeps btn_play for one showing and is cleared once shown.
		Assert.False(wiki.need_show_btn_play);
		v.showed_objects.Add("Bat");
		// ShowLastOpenObject opens the object added last to showed_objects, here Bat.
		wiki.ShowLastOpenObject();
		Assert.Contains("text=\"Bat\"", s.Run("wait 0.5", "show DialogWiki"));
	}

	[Theory]
	[InlineData("tutor_inventory", "Hero and bag", true)]
	[InlineData("tutor_collections", "Collections", true)]
	[InlineData("tutor_quests", "Quests", true)]
	[InlineData("tutor_treasury", "Treasury", false)]
	[InlineData("tut_jewel", "Jewel", false)]
	public void ATutorialAskedForOpensASecondLaterAndSpotlightsItsMenuButton(string type, string name, bool spot)
	{
		using Session s = Map();
		GlobalMap.show_tutor_type = type;
		// The tutorial asked for through show_tutor_type opens between 0.9 and 1.5 s; the first
		// three types spotlight their menu button with a CircleFade, treasury and jewel do not.
		Assert.DoesNotContain("DialogTutorialHelp", s.Run("wait 0.9", "show DialogManager"));
		string shown = s.Run("wait 0.6", "show DialogTutorialHelp");
		Assert.Contains("txt_tut_name (0, 0) text=\"" + name + "\"", shown);
		Assert.Contains("txt_tut_desc (0, 0) text=\"", shown);
		Assert.Equal(spot, shown.Contains("CircleFade(Clone)"));
		Assert.DoesNotContain("DialogTutorialHelp", s.Run("click DialogTutorialHelp", "wait 1", "show DialogManager"));
	}

	[Fact]
	public void InTestModeTheCheatDialogsButtonsChangeTheSaveAsTheirCasesSay()
	{
		using Session s = Map(test: true);
		Variables v = Saver.Instance.vars;
		s.Run(logo);
		s.Run("key LeftArrow", "click btn_chits", "wait 1", "click btn_add_ruby", "click btn_add_energy", "click btn_add_energy",
			"click btn_unlock_levels", "click btn_stop_anim", "click btn_daily_reward", "wait 0.5");
		// Ruby and two energy clicks leave diamonds at 2 and energy at 5; the daily reward cheat
		// sets combo 1 with the last reward day yesterday.
		Assert.Equal((2, 5, true, true, 1), (v.diamonds, v.energy, v.test_is_unlock_levels, GlobalGame.stop_monsters_anim, v.reward_days_combo));
		Assert.Equal(Variables.GetCurrentDay() - 1, v.reward_last_day);
		// Unlock levels takes the lock off room 9.
		Assert.DoesNotContain("level_lock", s.Run("show LevelRoom(Clone)#9"));
		// Win all gives every level 3 stars and opens the treasury at level 10 or later.
		s.Run("click btn_win_all_lvls", "click btn_open_treasury", "wait 0.5");
		Assert.All(v.levels_stars, n => Assert.Equal(3, n));
		Assert.True(v.treasury_level_num >= 10);
		// Raising the exp level to 2 gives the inventory and opens its tutorial.
		Assert.Contains("Hero and bag", s.Run("click btn_add_exp_level", "wait 1.5", "show DialogTutorialHelp"));
		Assert.Equal((2, true), (v.exp_level, v.have_inventory));
		// The cheat's delete save zeroes every star, leaves one diamond and clears the unlock
		// flag, so room 1 is locked again.
		s.Run("click DialogTutorialHelp", "wait 1", "click btn_chits", "wait 1", "click DialogChits/btn_delete_save", "wait 0.5");
		Assert.Equal((0, 1, false), (v.levels_stars.Sum(), v.diamonds, v.test_is_unlock_levels));
		Assert.Contains("level_lock", s.Run("show LevelRoom(Clone)#1"));
		Assert.Equal(0, Host.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheMapsTestKeysWorkOnlyInTestMode(bool test)
	{
		using Session s = Map(test);
		Variables v = Saver.Instance.vars;
		// In test mode these keys open a URL, show the Hero and bag tutorial, give level 0 three
		// stars, leave energy at 4 and give the treasury; otherwise none acts, energy stays 5 and
		// btn_chits is inactive.
		string printed = s.Run("wait 0.5", "key Alpha3", "key Alpha1", "key Alpha0", "key LeftArrow", "key U", "key S", "key R", "wait 0.5", "show DialogManager");
		Assert.Equal(test, printed.Contains("[url] http://google.com"));
		Assert.Equal(test, printed.Contains("Hero and bag"));
		Assert.Equal(test ? (3, 0, 4, true) : (0, 0, 5, false), (v.levels_stars[0], v.levels_stars[1], v.energy, v.have_treasury));
		// show answers "no active" for an inactive object.
		Assert.Equal(test, !s.Run("show btn_chits").StartsWith("no active"));
	}

	[Fact]
	public void InASteamBuildTheCheatButtonsSetReadAndClearTheAchievementAndTheVersionSaysSteam()
	{
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "russian");
		using Session s = Map(test: true);
		Saver.Instance.Save(); // a Steam build without a save file restarts at the logo
		GlobalGame.is_steam = true;
		s.Run(logo);
		s.Run("click btn_chits", "wait 1");
		// btn_load_ach writes the quest's achievement state into the title; set and clear log the
		// change and flip what the next load reads.
		Assert.Contains("\"quest is not completed\"", s.Run("click btn_load_ach", "show DialogChits/txt_title"));
		Assert.Contains("[steam] achievement quest_to_kill_100_monsters set", s.Run("click btn_set_ach"));
		Assert.Contains("\"quest is completed\"", s.Run("click btn_load_ach", "show DialogChits/txt_title"));
		Assert.Contains("[steam] achievement quest_to_kill_100_monsters cleared", s.Run("click btn_clear_ach"));
		Assert.Contains("\"quest is not completed\"", s.Run("click btn_load_ach", "show DialogChits/txt_title"));
		Assert.Contains("text=\"v 1.1.5sr\"", s.Run("click DialogChits/btn_close", "wait 1", "click btn_options", "wait 1", "show DialogOptions/txt_version"));
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
	}

	[Fact]
	public void TheLanguageComesFromParametersAndTheCheatsChangeEveryTextAskedForAfterwards()
	{
		using Session s = Map(true, "russian");
		// With russian in the parameters the logo text is Russian from the start.
		Assert.Contains("Нажмите, чтобы начать", s.Run("wait 0.5", "show DialogLogo(Clone)"));
		// btn_en switches to English and btn_ru back, and each text asked for afterwards uses the
		// new language.
		s.Run("wait 2", "click DialogLogo(Clone)", "wait 2", "click btn_chits", "wait 1", "click btn_en", "click btn_close", "wait 1");
		Assert.Contains("\"Quit the game?\"", s.Run("key Escape", "wait 1", "show DialogConfirmation"));
		s.Run("click DialogConfirmation/btn_no", "wait 1", "click btn_chits", "wait 1", "click btn_ru", "click btn_close", "wait 1");
		Assert.Contains("\"Выйти из игры?\"", s.Run("key Escape", "wait 1", "show DialogConfirmation"));
		// An id langs.csv lacks comes back wrapped as "? id ?".
		Assert.Equal("? no_such_id ?", Langs.instance.GetWord("no_such_id"));
	}

	[Theory]
	// The cheat's cycle moves to the next language and wraps; one outside it stays; a language
	// langs.csv has no column for gives "? id ?".
	[InlineData("english", "german", "? conf_quit_from_game ?")]
	[InlineData("japanese", "english", "Quit the game?")]
	[InlineData("klingon", "klingon", "? conf_quit_from_game ?")]
	public void TheLanguageButtonCyclesTheLanguages(string from, string to, string text)
	{
		using Session s = Map(test: true);
		s.Run(logo);
		// The language is set directly, then btn_change_lang is clicked once. Rows: english moves
		// to german, which has no column; japanese wraps to english, so it ends the cycle; klingon
		// stays.
		Langs.lang = from;
		s.Run("click btn_chits", "wait 1", "click btn_change_lang", "click btn_close", "wait 1");
		Assert.Equal(to, Langs.lang);
		Assert.Contains("\"" + text + "\"", s.Run("key Escape", "wait 1", "show DialogConfirmation"));
	}
}
