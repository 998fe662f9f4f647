// J5 play a level, J7 win, J8 lose, J11 generated and treasury levels: through the level scene.
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class LevelTests
{
	/// <summary>Opens a stored level as the map does, unturned, and passes its start dialogs.</summary>
	internal static Session Play(int num, System.Action<Variables> setup = null)
	{
		// Start resets statics, so the level number and setup are set after it and take effect
		// when the first wait runs the scene.
		Session s = new Session().Start("LevelPC");
		GlobalGame.play_level_num = num;
		GlobalGame.is_turning_level = false;
		setup?.Invoke(Saver.Instance.vars);
		s.Run("wait 0.5");
		// Levels from fast_first_levels_count on open a start dialog that must be played through.
		if (num >= GlobalGame.fast_first_levels_count) s.Run("click btn_play", "wait 0.5");
		// A level with help text shows a help dialog first, which is closed here.
		if (StorageLevels.Instance.levels[num].level_help != "") s.Run("click btn_close");
		s.Run("wait 2.5");
		return s;
	}

	/// <summary>Level 0's floor with only the hero at (0,0) and the given objects ("Name x y;...").</summary>
	internal static Session Layout(string objects)
	{
		Session s = Play(0);
		// DeleteAllObjects is reached through Host.Call, and the short wait lets the deletion
		// settle before new objects are created.
		Host.Call(Level.Instance, "DeleteAllObjects");
		s.Run("wait 0.1");
		// The Hero is always at (0,0), so the layout strings leave it out.
		Level.Instance.CreateLevelObject("Hero", 0, 0);
		foreach (string o in objects.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = o.Trim().Split(' ');
			Level.Instance.CreateLevelObject(p[0], int.Parse(p[1]), int.Parse(p[2]));
		}
		return s;
	}

	internal static string State()
	{
		// The `o &&` test drops destroyed or null entries, and sorting by text makes the result
		// independent of creation order, e.g. "1,0 life 3 gold 0 items Torchlight | ".
		var rest = Level.Instance.GetLevelObjects().Where(o => o && o.name != "Hero").Select(o => o.name + " " + o.X + "," + o.Y).OrderBy(n => n);
		return Hero.Instance.X + "," + Hero.Instance.Y + " life " + Hud.Life + (Hud.is_poisoned ? " poisoned" : "") + " gold " + Hud.Gold
			+ " items " + string.Join(",", Hud.Items.Select(i => i.name)) + " | " + string.Join(" ", rest);
	}

	[Fact]
	public void ArrowKeysWalkSpacePicksUpAndAFloorClickWalksThroughTheOpenedDoorToTheLadder()
	{
		using Session s = Play(1);
		// Three steps down bring the Hero from the top row to (0,3), on the Key.
		s.Run("key DownArrow", "wait 0.3", "key DownArrow", "wait 0.3", "key DownArrow", "wait 0.3");
		// Keys do nothing while the options are open.
		s.Run("key Escape", "wait 0.5", "key Space", "key UpArrow", "wait 0.3", "click DialogLevelOptions/btn_close", "wait 0.5");
		Assert.StartsWith("0,3 life 3 gold 0 items  | Door 5,2 Key 0,3 Ladder 5,0", State());
		Assert.Contains("Key (", s.Run("key Space", "wait 0.3", "show inventory"));
		Assert.Contains("text=\"20\"", s.Run("show txt_steps"));
		// The walk to (5,0) goes through the Door, which the held Key opens and removes.
		s.Run("click floor_5_0", "wait 3");
		Assert.Null(Level.Instance.GetLevelObject("Door"));
		Assert.Contains("DialogLevelCompleted", s.Run("show DialogManager"));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AWinShowsItsStarsSavesThemAndNextLevelPlaysLevelOne()
	{
		using Session s = Play(0);
		string shown = s.Run("click floor_5_2", "wait 2.5", "show DialogLevelCompleted");
		Assert.Contains("star3", shown);
		Assert.Contains("text=\"+30\"", shown);
		s.Run("wait 2", "click btn_open", "wait 2", "click btn_next_level", "wait 1");
		Assert.Equal(("LevelPC", 1), (Host.active_scene, GlobalGame.play_level_num));
		// The level is started again so that the asserted values come from what was saved.
		s.Start("LevelPC");
		var v = Saver.Instance.vars;
		// Score: 10 for the first win, 10 for its first three stars, 10 for the chest's jewel.
		Assert.Equal((3, 30, 30, 30), (v.levels_stars[0], v.levels_exps[0], v.exp, v.score));
	}

	[Fact]
	public void OutOfStepsTheGameOverDialogSellsStepsOnlyForEnoughDiamondsAndRestarts()
	{
		using Session s = Play(0);
		// Nine down-up pairs are 18 steps and one more is 19, which takes level 0's 19 steps to 0.
		for (int i = 0; i < 9; i++) s.Run("key DownArrow", "wait 0.3", "key UpArrow", "wait 0.3");
		string shown = s.Run("key DownArrow", "wait 0.3", "show txt_steps");
		Assert.Contains("text=\"0\"", shown);
		shown = s.Run("wait 2.5", "show DialogGameOver");
		Assert.Contains("image_reason (0, 0) sprite=Door", shown);
		Assert.Contains("btn_steps", shown);
		Assert.Equal("Door", ((tk2dSprite)Build.Get(Level.Instance.GetLevelObject("Ladder"), "sprite")).sprite_name);
		s.Run("click btn_steps", "wait 1");
		// With the one diamond at hand, nothing is sold.
		Assert.Equal((0, 1), (Hud.Instance.steps_left, Saver.Instance.vars.diamonds));
		Saver.Instance.vars.diamonds = 5;
		s.Run("click btn_steps", "wait 4");
		// With 5 diamonds, 10 steps cost 2 diamonds, leaving 3, and the ladder opens again.
		Assert.Equal((10, 3), (Hud.Instance.steps_left, Saver.Instance.vars.diamonds));
		Assert.Equal("Ladder", ((tk2dSprite)Build.Get(Level.Instance.GetLevelObject("Ladder"), "sprite")).sprite_name);
		s.Run("click floor_0_3", "wait 1");
		Assert.Equal(8, Hud.Instance.steps_left);
		// Eight more steps take the 8 left to 0, and the restart then gives back the full 19.
		for (int i = 0; i < 4; i++) s.Run("key UpArrow", "wait 0.3", "key DownArrow", "wait 0.3");
		s.Run("wait 2.5", "click btn_restart_without_price", "wait 1");
		Assert.Equal(19, Hud.Instance.steps_left);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void OutOfLivesTheCrossFallsAndARespawnForDiamondsPlaysOn()
	{
		using Session s = Play(22, v => v.diamonds = 5);
		s.Run("click floor_5_5", "wait 3");
		Assert.Contains("Cross", s.Run("show dungeon_objects"));
		Assert.Contains("sprite=Cross", s.Run("show image_reason"));
		s.Run("click btn_respawn", "wait 4");
		Assert.Equal((3, 0), (Hud.Life, Saver.Instance.vars.diamonds));
		Assert.True(Hero.Instance.gameObject.activeSelf);
		Assert.Empty(Level.Instance.GetLevelObjects("Cross"));

		// A generated level respawns too, with the 99 steps it starts with.
		s.Start("LevelPC").Run("wait 0.5");
		Saver.Instance.vars.diamonds = 5;
		Hud.Instance.steps_left = 9;
		Hud.Instance.ChangeLife(-3);
		s.Run("wait 3", "click btn_respawn", "wait 4");
		Assert.Equal((99, 0, 0), (Hud.Instance.steps_left, Saver.Instance.vars.diamonds, Host.exceptions));
		Assert.Empty(Level.Instance.GetLevelObjects("Cross"));
	}

	[Fact]
	public void WithoutALevelNumberAGeneratedLevelPlaysAndTheTreasuryPathLeadsToTheTreasuryAndOut()
	{
		using Session s = new Session().Start("LevelPC");
		s.Run("wait 0.5");
		Assert.Equal((-1, 99), (Level.Instance.current_level_num, Hud.Instance.steps_left));
		Assert.Equal(30, Level.Instance.GetLevelObjects().Count);
		// The first session's run is ended before the second session starts.
		s.Quit();

		using Session t = Play(12, v => v.treasury_level_num = 12);
		Assert.NotNull(UnityEngine.GameObject.Find("sharp_star_2"));
		t.Run("click floor_0_2", "wait 1", "click floor_0_5", "wait 4");
		Assert.True(Level.Instance.GetLevelObjects("DecorTorch").Count == 4 && !Hud.Instance.gameObject.activeSelf);
		Assert.Empty(Level.Instance.GetLevelObjects("Ladder"));
		Assert.EndsWith("GlobalMap\n", t.Run("click btn_quit_treasury", "wait 3", "scene"));
	}

	[Theory]
	[InlineData("", "", "1,0")]
	[InlineData("Wall 1 0", "", "0,1")]
	[InlineData("Wall 1 0;Wall 0 1", "", "none")]
	[InlineData("Skeleton 1 0", "", "0,1")]
	[InlineData("Door 1 0;Wall 0 1", "", "none")]
	[InlineData("Door 1 0;Wall 0 1", "Key", "1,0")]
	[InlineData("Stings 1 0", "", "0,1")]
	[InlineData("Stings 1 0", "Boots", "1,0")]
	[InlineData("Web 1 0", "Key", "0,1")]
	[InlineData("Web 1 0", "", "1,0")]
	public void PathsGoAroundBlocksAndCostlyCells(string objects, string held, string first)
	{
		using Session s = Layout(objects);
		if (held != "") Hud.Instance.AddItem(held);
		// Only the first step toward (2,0) is checked: (1,0) is the straight way, (0,1) is the
		// detour around a blocked or costly cell, and "none" means no path.
		Vertex v = Level.Instance.GetPath(0, 0, 2, 0);
		Assert.Equal(first, v == null ? "none" : v.x + "," + v.y);
	}

	[Theory]
	[InlineData("Key 0 1;Door 1 0", "0,1 1,0", "1,0 life 3 gold 0 items  | ")]
	[InlineData("Hammer 0 1;BrokenWall 1 0", "0,1 1,0", "1,0 life 3 gold 0 items  | ")]
	[InlineData("Torchlight 0 1;Web 1 0", "0,1 1,0", "1,0 life 3 gold 0 items Torchlight | ")]
	[InlineData("Key 0 1;Web 1 0", "0,1 1,0", "1,0 life 3 gold 0 items  | Key 1,0 Web 1,0")]
	[InlineData("Gold 0 1;Gold 1 1;Sentry 1 0", "0,1 1,1 1,0", "1,0 life 3 gold 0 items  | ")]
	[InlineData("Key 0 1;Chest 1 0", "0,1 1,0", "1,0 life 3 gold 3 items  | Chest 1,0")]
	[InlineData("Stings 1 0", "1,0", "1,0 life 2 gold 0 items  | Stings 1,0")]
	[InlineData("Boots 0 1;Stings 1 1", "0,1 1,1", "1,1 life 3 gold 0 items Boots | Stings 1,1")]
	[InlineData("Bat 1 0", "1,0", "1,0 life 2 gold 0 items  | Blood 1,0")]
	[InlineData("Snake 1 0", "1,0", "1,0 life 2 poisoned gold 0 items  | Blood 1,0")]
	[InlineData("Shield 0 1;Spider 1 1", "0,1 1,1", "1,1 life 2 gold 0 items  | Blood 1,1")]
	[InlineData("Torchlight 0 1;AngryTree 1 1", "0,1 1,1", "1,1 life 3 gold 0 items  | Cinder 1,1")]
	[InlineData("BigSlime 1 0", "1,0", "1,0 life 2 gold 0 items  | SlimeBlood 1,0 SmallSlime 0,0 SmallSlime 1,1 SmallSlime 2,0")]
	[InlineData("PotionLife 0 1;Spider 1 1;Skeleton 2 1", "0,1 1,1 2,1", "2,1 life 1 gold 0 items  | Blood 1,1 Bones 2,1")]
	[InlineData("SecretWall 1 0", "1,0", "1,0 life 3 gold 0 items  | SecretWall 1,0")]
	[InlineData("Gold 0 1;Price 1 1;Key 1 1", "0,1 1,1", "1,1 life 3 gold 0 items Key | ")]
	[InlineData("Jewel 1 0", "1,0", "1,0 life 3 gold 0 items  | ")]
	public void EachObjectDoesItsPart(string objects, string clicks, string state)
	{
		using Session s = Layout(objects);
		// A click holding '/' names an object path and is used as it is; any other "x,y" becomes
		// floor_x_y, with a 1 s wait after each.
		foreach (string c in clicks.Split(' ')) s.Run("click " + (c.Contains('/') ? c : "floor_" + c.Replace(',', '_')), "wait 1");
		Assert.Equal(state, State());
	}

	[Fact]
	public void OutsideTestModeTheKeysLAndDLeaveTheHudsIcons()
	{
		using Session s = Play(0);
		string lifes = s.Run("show res_lifes");
		// Outside test mode the L and D keys must leave the lives panel unchanged.
		Assert.Equal(lifes, s.Run("key L", "key D", "key D", "wait 0.5", "show res_lifes"));
	}

	[Fact]
	public void EachStepCostsOneAndStarsDropAfterMinStepsPlusOneAndPlusSixThenTheLadderShuts()
	{
		using Session s = Play(0);
		string stars = "";
		// level_1's min_steps is 7, so stars read 3 for steps 1–8, 2 for steps 9–13 (7+6) and 1
		// from step 14 on; the 19th step empties the steps.
		for (int k = 0; k < 19; k++)
		{
			Level.Instance.Step();
			stars += Hud.Instance.stars_left;
		}
		Assert.Equal("3333333322222111111", stars);
		Assert.Contains("text=\"You are out of steps!\"", s.Run("wait 2.5", "show DialogGameOver"));
	}

	[Fact]
	public void AWinAddsOnlyTheGainOverTheBestAndALevelUpOrQuestShowsItsDialog()
	{
		using Session s = Play(2, v => { v.exp = 95; v.have_quests = true; v.quests_count[0] = 9; });
		Variables v = Saver.Instance.vars;
		s.Run("click floor_3_2", "wait 1");
		Assert.Contains("DialogQuestCompleted", s.Run("show DialogManager"));
		Hud.Instance.stars_left = 2;
		Level.Instance.GameWin();
		Assert.Equal((2, 20, 2, 15, 120), (v.levels_stars[2], v.levels_exps[2], v.exp_level, v.exp, v.score));
		s.Run("wait 4");
		Assert.True(DialogManager.Instance.FindShowingDialog("DialogLevelUp") && v.have_inventory);
		Hud.Instance.stars_left = 3;
		Level.Instance.GameWin();
		Hud.Instance.stars_left = 1;
		Level.Instance.GameWin();
		Assert.Equal((3, 30, 25, 130), (v.levels_stars[2], v.levels_exps[2], v.exp, v.score));
	}

	[Theory]
	[InlineData(true, 12, 3f, true, 1f)]
	[InlineData(true, 13, 3f, false, 4f)]
	[InlineData(false, -1, 10f, true, 1f)]
	[InlineData(false, -1, 9f, false, 10f)]
	public void TheTreasuryPathOpensOnTheChosenLevelOrAfterEnoughLevels(bool on_map, int chosen, float done, bool path, float done_after)
	{
		using Session s = Play(12, v => { GlobalGame.open_treasury_on_global_map = on_map; v.have_treasury = true; v.treasury_level_num = chosen; v.treasury_levels_completed = done; });
		Variables v = Saver.Instance.vars;
		// The counter grows by one on each level: at 9 it reaches 10 without the path, while a
		// chosen level, or 10 when on_map is false, opens the path and leaves the counter at 1.
		Assert.Equal((path, done_after), (Level.Instance.is_path_to_treasury_level, v.treasury_levels_completed));
		// When on_map is true, opening the path clears the chosen level to -1.
		Assert.Equal(path && on_map ? -1 : chosen, v.treasury_level_num);
	}
}
