// J6 level start sequence, J9 in-level menus and market, J10 inventory items: through the level scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class MenuTests
{
	/// <summary>Opens a stored level as the map does, unturned, and stops at its first start dialog.</summary>
	static Session Open(int num, System.Action<Variables> setup)
	{
		Session s = new Session().Start("LevelPC");
		// The level number and turning flag are set after the scene starts but before any time
		// passes, and setup edits the live save vars, so the level's start in the next frames
		// reads them; the half-second wait lets the first start dialog appear.
		GlobalGame.play_level_num = num;
		GlobalGame.is_turning_level = false;
		setup(Saver.Instance.vars);
		s.Run("wait 0.5");
		return s;
	}

	static string Showing()
	{
		// Null when no dialog is showing, so tests can assert that everything has closed.
		return DialogManager.Instance.GetCurrentShowingDialog()?.name;
	}

	[Fact]
	public void ABonusBoughtAtTheStartIsPlayedThenTheWikiPageThenTheBeginAnimationThenPlay()
	{
		using Session s = Open(20, v => { v.have_bonus_extra_coin = true; v.diamonds = 2; });
		Variables v = Saver.Instance.vars;
		// The coin bonus costs two diamonds (see the price theory), so the first add spends both
		// and the second is refused; after use the item is still counted, one held and none left
		// to pay with.
		s.Run("click btn_add#0", "click btn_add#0", "click btn_use#0");
		Assert.Equal((0, 1), (v.diamonds, v.GetBadItemCount("bonus_extra_coin")));
		s.Run("click DialogStartLevel/btn_play", "wait 4");
		// Pressing play spends the bought coin bonus, which leaves three Gold objects in the level
		// and the count at zero.
		Assert.Equal((3, 0), (Level.Instance.GetLevelObjects("Gold").Count, v.GetBadItemCount("bonus_extra_coin")));
		// The new object's wiki page comes next, and opening it records Sentry as seen.
		Assert.Contains("txt_name (0, 0) text=\"Sentry\"", s.Run("show DialogWiki"));
		Assert.Contains("Sentry", v.showed_objects);
		// A click a second after closing the wiki is ignored while the begin animation runs; 1.5 s
		// later the same click moves the hero from 0,0 to 0,1.
		s.Run("click btn_play/btn_close", "wait 1", "click floor_0_1", "wait 0.5");
		Assert.Equal((0, 0), (Hero.Instance.X, Hero.Instance.Y));
		s.Run("wait 1.5", "click floor_0_1", "wait 0.5");
		Assert.Equal((0, 1), (Hero.Instance.X, Hero.Instance.Y));
		Assert.Equal(0, Host.exceptions);
	}

	/// <summary>
	/// rest is what stays in start_level_stack once the first entry shows. Level 12 adds the
	/// treasury path message because treasury_level_num is 12; level 19 adds the wiki and the
	/// secret walls message; with the start dialog shown on the map, level 19 drops both
	/// DialogStartLevel and check_bonuses, so the wiki comes first.
	/// </summary>
	[Theory]
	[InlineData(3, false, "DialogWiki", "animation_start_level")]
	[InlineData(12, false, "DialogStartLevel", "check_bonuses animation_start_level message_path_to_treasury")]
	[InlineData(19, false, "DialogStartLevel", "check_bonuses dialog_wiki animation_start_level message_secret_walls")]
	[InlineData(19, true, "DialogWiki", "animation_start_level message_secret_walls")]
	public void TheStartStackSkipsWhatTheLevelDoesNotNeedInItsOrder(int num, bool on_map, string first, string rest)
	{
		using Session s = Open(num, v => { GlobalGame.show_dialog_start_level_in_global_map = on_map; v.treasury_level_num = 12; });
		Assert.Equal(first, Showing());
		// Build.Get reads the level's start_level_stack field by name, and the remaining entries
		// are joined with spaces to compare with rest.
		Assert.Equal(rest, string.Join(" ", (List<string>)Build.Get(Level.Instance, "start_level_stack")));
	}

	/// <summary>
	/// The prices follow from the rows: card 0 takes 2 (2 leaves 0, while 1 is refused and kept),
	/// card 1 takes 2 and card 2 takes 3.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 1, 0)]
	[InlineData(0, 1, 0, 1)]
	[InlineData(1, 2, 1, 0)]
	[InlineData(2, 3, 1, 0)]
	public void StartBonusesCostTheirPriceAndAreRefusedWithoutEnoughDiamonds(int card, int diamonds, int bought, int left)
	{
		// Indexed by card, in the panel's order.
		string[] ids = { "bonus_extra_coin", "bonus_extra_key", "bonus_extra_scroll_fire" };
		using Session s = Open(12, v => { v.have_bonus_extra_coin = v.have_bonus_extra_key = v.have_bonus_extra_scroll_fire = v.have_bonus_extra_life = true; v.diamonds = diamonds; });
		// Four bonus flags are on, but Split returns one more piece than there are matches, so a
		// length of 4 means three cards.
		Assert.Equal(4, s.Run("show bonuses_panel").Split("BonusStartLevel(Clone)").Length);
		s.Run("click btn_add#" + card);
		Assert.Equal((bought, left), (Saver.Instance.vars.GetBadItemCount(ids[card]), Saver.Instance.vars.diamonds));
	}

	[Fact]
	public void OptionsSwitchAndSaveSoundAndMusicTheMarketSellsBonusesForDiamondsAndQuitGoesToTheMap()
	{
		using Session s = LevelTests.Play(5, v => { v.have_bonus_extra_key = true; v.diamonds = 1; });
		Assert.Contains("btn_sound", s.Run("key Escape", "wait 0.5", "show DialogLevelOptions"));
		// Sound is switched off before music, so the music button's click is logged at volume
		// 0.00.
		Assert.Contains("[sound] click volume=0.00", s.Run("click btn_sound", "click btn_music", "click DialogLevelOptions/btn_close", "wait 0.5"));
		Assert.Equal((false, false, 0f), (Saver.Instance.vars.sound_on, Saver.Instance.vars.music_on, SoundManager.Instance.volume_music));
		// With one diamond the first buy takes it and the second is refused, leaving a single key
		// bonus in the HUD.
		s.Run("click btn_market", "wait 0.5", "click btn_buy#0", "click btn_buy#0");
		Assert.Equal(("bonus_extra_key", 0), (string.Join(",", Hud.Items.Select(i => i.name)), Saver.Instance.vars.diamonds));
		Saver.Instance.vars.diamonds = 5;
		Hud.Instance.AddItem("Key");
		Hud.Instance.AddItem("Key");
		// With three items held, the buy adds nothing and spends none of the five diamonds.
		s.Run("click btn_buy#0", "click DialogBonusMarket/btn_close", "wait 0.5");
		Assert.Equal((3, 5), (Hud.Items.Count, Saver.Instance.vars.diamonds));
		s.Run("key Escape", "wait 0.5", "click DialogLevelOptions/btn_quit", "wait 2");
		Assert.Equal("GlobalMap", Host.active_scene);
		// Restarting the level scene reads the save back, so the switched-off sound and music must
		// have been saved.
		s.Quit();
		s.Start("LevelPC");
		Assert.Equal((false, false), (Saver.Instance.vars.sound_on, Saver.Instance.vars.music_on));
	}

	/// <summary>
	/// take_energy_before_play_level picks the path: with energy taken before play, one
	/// confirmation reloads and energy is unchanged; otherwise a DialogRestartLevel asks again and
	/// the reload costs one energy.
	/// </summary>
	[Theory]
	[InlineData(true, "click Hud/btn_restart|click btn_yes")]
	[InlineData(true, "key Escape|click DialogLevelOptions/btn_restart")]
	[InlineData(false, "key Escape|click DialogLevelOptions/btn_restart|click DialogRestartLevel/btn_restart")]
	[InlineData(false, "click Hud/btn_restart|click btn_yes|wait 0.5|click DialogRestartLevel/btn_restart")]
	public void RestartGoesThroughTheDialogsTheEnergyRuleChoosesAndReloadsTheLevel(bool energy_before, string clicks)
	{
		using Session s = LevelTests.Play(5, v => GlobalGame.take_energy_before_play_level = energy_before);
		int energy = Saver.Instance.vars.energy;
		Level first = Level.Instance;
		// Each step, split on '|', is followed by half a second so the next dialog has opened
		// before it is clicked.
		foreach (string c in clicks.Split('|')) s.Run(c, "wait 0.5");
		s.Run("wait 2");
		// A reload makes a new Level instance, so the old reference must differ.
		Assert.NotSame(first, Level.Instance);
		Assert.Equal(energy_before ? energy : energy - 1, Saver.Instance.vars.energy);
	}

	[Fact]
	public void TheMeteoriteTargetsMonstersAndWebsAndBurnsWhatStandsOnTheChosenCellAndLevelFoursJewelShowsItsTutorial()
	{
		using Session s = LevelTests.Layout("Spider 2 2;Key 2 2;Web 3 3");
		Hud.Instance.AddItem("ScrollMeteorit");
		// Alpha1 uses the first inventory slot, which holds the scroll just added.
		s.Run("wait 1", "key Alpha1", "wait 0.5");
		Assert.Equal("DialogSelectTarget", Showing());
		// Split yields markers plus one, so 3 means two sights, one on the Spider and one on the
		// Web, none on the Key.
		Assert.Equal(3, s.Run("show").Split("FxSight (").Length);
		s.Run("click FxSight#0", "wait 1");
		// The Spider on the chosen cell became a Cinder, while the Key on that cell and the Web
		// elsewhere remain.
		Assert.Equal("0,0 life 3 gold 0 items  | Cinder 2,2 Key 2,2 Web 3,3", LevelTests.State());
		Assert.Null(Showing());
		// The first session is quit before a second one plays level 3.
		s.Quit();
		using Session t = LevelTests.Play(3);
		// Walking to 0,1 on level 3 opens the Jewel tutorial, and one click on it closes it.
		t.Run("click floor_0_1", "wait 3");
		Assert.Contains("text=\"Jewel\"", t.Run("show DialogTutorialHelp"));
		t.Run("click DialogTutorialHelp", "wait 1");
		Assert.Null(Showing());
	}

	/// <summary>
	/// Every row walks the hero to 1,0 first. Push moves each neighbour one cell away from the hero
	/// (Key 2,0 to 3,0, Key 1,1 to 1,2) unless a wall stands behind it; walls, far objects and
	/// Blood stay. A Trader on the hero's cell buys a Key for 1 gold but not an AngryRock.
	/// </summary>
	[Theory]
	[InlineData("Snake 1 0", "PotionLife", "1,0 life 2 gold 0 items  | Blood 1,0")]
	[InlineData("Bat 1 0", "PotionLife", "1,0 life 3 gold 0 items  | Blood 1,0")]
	[InlineData("Snake 1 0", "ElixirLife", "1,0 life 3 gold 0 items  | Blood 1,0")]
	[InlineData("Key 2 0;Key 1 1", "ScrollPush", "1,0 life 3 gold 0 items  | Key 1,2 Key 3,0")]
	[InlineData("Key 2 0;Wall 3 0;Skeleton 1 1;Wall 1 2", "ScrollPush", "1,0 life 3 gold 0 items  | Key 2,0 Skeleton 1,1 Wall 1,2 Wall 3,0")]
	[InlineData("Wall 2 0;Key 3 0;Gold 1 5", "ScrollPush", "1,0 life 3 gold 0 items  | Gold 1,5 Key 3,0 Wall 2,0")]
	[InlineData("Snake 2 0;Blood 2 0", "ScrollPush", "1,0 life 3 gold 0 items  | Blood 2,0 Snake 3,0")]
	[InlineData("", "bonus_extra_life", "1,0 life 3 gold 0 items  | bonus_extra_life 1,0")]
	[InlineData("", "AngryRock", "1,0 life 3 gold 0 items AngryRock | ")]
	[InlineData("Trader 1 0", "Key", "1,0 life 3 gold 1 items  | Trader 1,0")]
	[InlineData("Trader 1 0", "AngryRock", "1,0 life 3 gold 0 items AngryRock | Trader 1,0")]
	public void EachItemDoesItsPartWhenUsedAndSellsOnATrader(string objects, string item, string state)
	{
		using Session s = LevelTests.Layout(objects);
		s.Run("click floor_1_0", "wait 1");
		Hud.Instance.AddItem(item);
		// Items are clicked by name under inventory, so the name given to AddItem is also the
		// click path.
		s.Run("wait 1", "click inventory/" + item, "wait 1");
		Assert.Equal(state, LevelTests.State());
	}
}
