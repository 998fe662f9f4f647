// J3 global map, J4 starting a level from it, J14 energy, and the map side of J7: through the Player.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine.StandIn;
using Xunit;

public class MapTests
{
	/// <summary>Opens the map on a save made from a new game's vars as edit leaves them.</summary>
	internal static Session Map(Action<Variables> edit)
	{
		Session s = new Session();
		s.Start("GlobalMap");
		Variables v = Saver.Instance.vars;
		v.remembed_seconds = Variables.GetCurrentTime();
		v.second_delay_add_energy = 900f; // no point back for the second between save and load
		edit(v);
		StringWriter xml = new StringWriter();
		new XmlSerializer(typeof(Variables)).Serialize(xml, v);
		MethodInfo encrypt = typeof(Saver).GetMethod("Encrypt", BindingFlags.NonPublic | BindingFlags.Static);
		File.WriteAllText(Path.Combine(s.save, "save.txt"), (string)encrypt.Invoke(null, new object[] { xml.ToString() }));
		s.Start("GlobalMap");
		return s;
	}

	static void Stars(Variables v, int levels, int stars)
	{
		for (int i = 0; i < levels; i++) v.levels_stars[i] = stars;
	}

	[Fact]
	public void TheMapShowsTheSavedRoomsAndPackLocksTheLogoSlidesTheHudInAndEscapeQuits()
	{
		using Session s = Map(v => Stars(v, 5, 3));
		Assert.Contains("star3", s.Run("wait 0.5", "show LevelRoom(Clone)#4"));
		string current = s.Run("show LevelRoom(Clone)#5");
		Assert.Contains("text=\"6\"", current);
		Assert.DoesNotContain("level_lock", current);
		Assert.Contains("level_lock", s.Run("show LevelRoom(Clone)#6"));
		string lock2 = s.Run("show area_lock_2");
		Assert.Contains("lock_obj", lock2);
		Assert.Contains("text=\"7\"", lock2);
		Assert.Contains("core (760, 0)", s.Run("show panel_buttons"));
		Assert.Contains("core (560, 0)", s.Run("wait 2", "click DialogLogo(Clone)", "wait 2", "show panel_buttons"));
		string bar = s.Run("show map_scroll_bar");
		Assert.NotEqual(bar, s.Run("drag LevelRoom(Clone)#5 LevelRoom(Clone)#3", "wait 0.5", "show map_scroll_bar"));
		Assert.Contains("text=\"Quit the game?\"", s.Run("key Escape", "wait 1", "show DialogConfirmation"));
		s.Run("click DialogConfirmation/btn_yes");
		Assert.True(Host.quit_requested);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ARoomOpensTheStartDialogWithItsPreviewAndPlayTakesEnergyAndLoadsTheLevel()
	{
		using Session s = Map(v => Stars(v, 5, 3));
		GlobalGame.show_dialog_start_level_in_global_map = true;
		string dialog = s.Run("wait 0.5", "click LevelRoom(Clone)#5", "wait 1", "show DialogStartLevelOnGlobalMap");
		Assert.Contains("text=\"Level 6\"", dialog);
		Assert.Contains("Hero (", dialog);
		Assert.Contains("ResPanel(Clone)", dialog);
		Assert.EndsWith("LevelPC\n", s.Run("click DialogStartLevelOnGlobalMap/btn_play", "wait 3", "scene"));
		Assert.Equal(4, Saver.Instance.vars.energy);
		Assert.Equal(5, GlobalGame.play_level_num);
	}

	[Fact]
	public void WithoutEnergyTheShopOpensAndEnergyComesBackEach900Seconds()
	{
		using Session s = Map(v => v.energy = 0);
		Assert.Contains("DialogEnergyShop", s.Run("wait 0.5", "click LevelRoom(Clone)#0", "wait 1", "show DialogManager"));
		Assert.Contains("text=\"+ 14:5", s.Run("show EnergyPanel"));
		s.Run("wait 900");
		Assert.Equal(1, Saver.Instance.vars.energy);
		Assert.EndsWith("LevelPC\n", s.Run("click DialogEnergyShop/btn_close", "wait 1", "click LevelRoom(Clone)#0", "wait 3", "scene"));
	}

	[Fact]
	public void AfterAWinTheStarsThenTheUnlockAnimateAndTheNextRoomBecomesCurrent()
	{
		using Session s = Map(v => Stars(v, 5, 2));
		GlobalMap.level_completed_num = 4;
		Assert.DoesNotContain("star1", s.Run("wait 0.2", "show LevelRoom(Clone)#4"));
		Assert.Contains("level_lock", s.Run("show LevelRoom(Clone)#5"));
		Assert.Contains("star2", s.Run("wait 0.5", "show LevelRoom(Clone)#4"));
		Assert.Contains("[sound] Door", s.Run("wait 1.5"));
		Assert.Contains("fon (", s.Run("show LevelRoom(Clone)#5"));
		s.Run("wait 1");
		Assert.Equal(-1, GlobalMap.level_completed_num);
		Assert.EndsWith("LevelPC\n", s.Run("click LevelRoom(Clone)#4", "wait 3", "scene"));
		Assert.Equal(4, GlobalGame.play_level_num);
	}

	[Theory]
	// levels starred, stars each, saved star entries, completed level: the last room, a save with
	// fewer star entries than rooms, a next level in a closed pack
	[InlineData(26, 3, 26, 25)]
	[InlineData(5, 3, 5, 4)]
	[InlineData(22, 1, 26, 21)]
	public void WhereNoRoomUnlocksAfterAWinTheCompletedRoomStillTurnsClickable(int levels, int stars, int entries, int completed)
	{
		using Session s = Map(v =>
		{
			Stars(v, levels, stars);
			v.levels_stars.RemoveRange(entries, v.levels_stars.Count - entries);
			v.levels_exps.RemoveRange(entries, v.levels_exps.Count - entries);
		});
		GlobalMap.level_completed_num = completed;
		s.Run("wait 3.5");
		Assert.Equal((-1, 0), (GlobalMap.level_completed_num, Host.exceptions));
		Assert.EndsWith("LevelPC\n", s.Run("click LevelRoom(Clone)#" + completed, "wait 3", "scene"));
	}

	[Fact]
	public void TheMapMusicResumesWhereItWasWhenTheMapComesBack()
	{
		using Session s = Map(v => v.showed_first_level_without_global_map = true);
		s.Run("wait 2.5", "click DialogLogo(Clone)", "wait 7.5", "click btn_outro", "wait 8");
		Assert.Equal("GlobalMap", Host.active_scene);
		Assert.True(MusicManager.Instance.audio_source.time > 10f); // it would be under 8 s from the start
		Assert.Equal("music_map", MusicManager.Instance.audio_source.clip.name);
	}

	[Theory]
	// 22 one-star levels: exp level 3, pack 2 closed, so the current level is the last playable, 21.
	[InlineData(22, 1, 21, true)]
	// 22 three-star levels: exp level 7 opens pack 2, whose first level becomes current.
	[InlineData(22, 3, 22, false)]
	// 24 three-star levels: pack 2 holds the last levels too, so the 25th is current.
	[InlineData(24, 3, 24, false)]
	public void TheCurrentLevelIsClampedToTheLastPlayableAndPacksOpenByExpLevel(int levels, int stars, int current, bool locked)
	{
		using Session s = Map(v => Stars(v, levels, stars));
		string lock2 = s.Run("wait 0.5", "show area_lock_2");
		Assert.Equal(locked, lock2.Contains("lock_obj"));
		Assert.Contains("level_lock", s.Run("show LevelRoom(Clone)#" + (current + 1)));
		s.Run("wait 2", "click DialogLogo(Clone)", "wait 2", "click btn_play", "wait 1");
		Assert.Equal(current, GlobalGame.play_level_num);
	}

	[Theory]
	// Levels from 10 on without a help object (12 and 18) are the treasury's; the first unstarred one ends the search.
	[InlineData(20, new[] { 12, 18 })]
	[InlineData(12, new int[0])]
	public void TheTreasuryMarkerGoesToAStarredLevelWithoutHelp(int starred, int[] choices)
	{
		using Session s = Map(v => { Stars(v, starred, 1); v.treasury_levels_completed = 10; });
		string shown = s.Run("wait 0.5", "show treasury_attanthion");
		int chosen = Saver.Instance.vars.treasury_level_num;
		if (choices.Length == 0)
		{
			Assert.Equal(-1, chosen);
			Assert.Contains("no active object", shown);
			return;
		}
		Assert.Contains(chosen, choices);
		Assert.Equal(Regex.Match(s.Run("show LevelRoom(Clone)#" + chosen), "\\(-?[0-9.]+, -?[0-9.]+\\)").Value, Regex.Match(shown, "\\(-?[0-9.]+, -?[0-9.]+\\)").Value);
	}

	[Theory]
	// energy, seconds left to the next point, seconds away -> energy after the load
	[InlineData(2, 300f, 2000, 4)]
	[InlineData(2, 300f, 100, 2)]
	[InlineData(1, 300f, 99999, 5)]
	public void TimeAwayRefillsEnergyOnLoad(int energy, float delay, int away, int expected)
	{
		using Session s = Map(v =>
		{
			v.energy = energy;
			v.second_delay_add_energy = delay;
			v.remembed_seconds -= away;
		});
		Assert.Equal(expected, Saver.Instance.vars.energy);
		Assert.Equal(5 - expected, Regex.Matches(s.Run("wait 0.1", "show EnergyPanel"), "alpha=0.20").Count);
	}
}
