// J15 daily reward, J16 quests, J17 collections: the map's dialogs through the Player.
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class QuestTests
{
	static void Quest(Variables v, string id, int count)
	{
		// Sets a quest's progress at its place in quests_id; an id not there gives -1 and the
		// indexer throws.
		v.quests_count[v.quests_id.IndexOf(id)] = count;
	}

	[Fact]
	public void TheQuestListShowsProgressAndABuyReachingATargetShowsTheCompletionAndAddsTheScore()
	{
		using Session s = MapTests.Map(v =>
		{
			v.have_quests = v.have_shop = true;
			Quest(v, Info.quest_to_kill_10_monsters, 7);
			Quest(v, Info.quest_to_buy_10_bag_items, 9);
		});
		GlobalGame.use_food = true;
		s.Run("wait 0.1", "click btn_quests", "wait 1");
		// kill_10_monsters at 7 shows in slot 0, buy_10_bag_items at 9 in slot 12.
		Assert.Contains("text=\"7 / 10\"", s.Run("show SlotQuest(Clone)#0"));
		Assert.Contains("text=\"9 / 10\"", s.Run("show SlotQuest(Clone)#12"));
		// Buying one bag item takes the buy quest from 9 to its target 10, opening the Shopper
		// completion with score 100 and one diamond.
		s.Run("click DialogQuests/btn_close", "wait 1", "click btn_shop", "wait 1", "click btn_buy#0", "wait 1");
		Assert.Contains("text=\"Shopper\"", s.Run("show DialogQuestCompleted"));
		Variables vars = Saver.Instance.vars;
		Assert.Equal((100, 1), (vars.score, vars.diamonds));
		Assert.True(vars.QuestCheck(Info.quest_to_buy_10_bag_items));
	}

	[Fact]
	public void QuestsClampAtTheirTargetReportOnceAndTakeLevelsAndExpLevelFromTheSave()
	{
		using Session s = MapTests.Map(v =>
		{
			v.have_quests = true;
			for (int i = 0; i < 10; i++) v.levels_stars[i] = 1;
			v.exp_level = 20;
			Quest(v, Info.quest_to_get_10_gold, 5);
		});
		Variables vars = Saver.Instance.vars;
		string shown = s.Run("wait 1", "show DialogManager");
		// The map's start checks the derived quests: 10 levels completed, exp levels 10 and 20 reached.
		Assert.Equal(new[] { "Explorer", "Apprentice", "Veteran" }, new[] { "Explorer", "Apprentice", "Veteran", "Living legend" }.Where(t => shown.Contains("\"" + t + "\"")));
		Assert.Equal(300, vars.score);
		// get_10_gold from 5: the first +8 is clamped at 10 and scores 100 (300 to 400); the
		// second keeps 10 and adds nothing. quests_count[3] is this quest's slot.
		vars.QuestAddCount(Info.quest_to_get_10_gold, 8);
		vars.QuestAddCount(Info.quest_to_get_10_gold, 8);
		Assert.Equal((10, 400), (vars.quests_count[3], vars.score));
		vars.have_quests = false;
		// With have_quests false the count is left at 0.
		vars.QuestAddCount(Info.quest_to_get_50_gold, 8);
		Assert.Equal(0, vars.quests_count[4]);
	}

	[Fact]
	public void ACompleteCollectionIsExchangedForItsGoodAndAnIncompleteOneIsNot()
	{
		using Session s = MapTests.Map(v =>
		{
			v.have_shop = true;
			v.collection_num = 2;
			// A key bonus for two jewel_1 and one jewel_3, and 3 diamonds for one jewel_2.
			v.collections.Add(new InfoCollection { good_id = "bonus_extra_key", prices_ids = { "jewel_1", "jewel_3" }, prices_counts = { 2, 1 } });
			v.collections.Add(new InfoCollection { good_id = "diamond", good_count = 3, prices_ids = { "jewel_2" }, prices_counts = { 1 } });
			v.ChangeBagItem("jewel_1", 3);
			v.ChangeBagItem("jewel_3", 1);
		});
		s.Run("wait 0.1");
		Assert.Equal(true, Build.Get(GlobalMap.Instance, "have_matched_collection"));
		string slots = s.Run("click btn_collections", "wait 2", "show DialogCollections");
		// The first slot shows jewel_1 at alpha 0.50 with 3 held of 2 needed.
		Assert.Matches("sprite=bonus_extra_key\n.*\n.*\n.*sprite=jewel_1 alpha=0.50\n.*\n.*\n.*text=\"3/2\"", slots);
		// Opening the dialog fills the list up to four collections.
		Assert.Equal(4, Saver.Instance.vars.collections.Count);
		// Slot 1 needs a jewel_2 the bag lacks, so no exchange opens.
		Assert.DoesNotContain("DialogExchange", s.Run("click SlotCollection(Clone)#1", "wait 1", "show DialogManager"));
		Assert.Contains("sprite=bonus_extra_key", s.Run("click SlotCollection(Clone)#0", "wait 1", "show DialogExchange"));
		// jewel_1 goes 3 to 1, jewel_3 1 to 0 and is removed, and the key bonus is added; the used
		// collection goes and one new one takes its place, three added in all, matching
		// collection_num's rise from 2 to 5.
		s.Run("click DialogExchange/btn_yes", "wait 2");
		Variables vars = Saver.Instance.vars;
		Assert.Equal(new[] { "jewel_1", "bonus_extra_key" }, vars.bag_items);
		Assert.Equal(new[] { 1, 1 }, vars.bag_counts);
		Assert.Equal(("diamond", 4, 5), (vars.collections[0].good_id, vars.collections.Count, vars.collection_num));
		// A diamond good is the currency, not a bag item.
		int diamonds = vars.diamonds;
		vars.ChangeBagItem("jewel_2", 1);
		// The spent jewel_2 drops to 0 and leaves the bag.
		s.Run("click SlotCollection(Clone)#0", "wait 1", "click DialogExchange/btn_yes", "wait 2");
		Assert.Equal(diamonds + 3, vars.diamonds);
		Assert.Equal(new[] { "jewel_1", "bonus_extra_key" }, vars.bag_items);
		// The new collections are random: with no jewels left none can be bought.
		vars.ChangeBagItem("jewel_1", -1);
		s.Run("wait 0.1");
		Assert.Equal(false, Build.Get(GlobalMap.Instance, "have_matched_collection"));
	}

	[Theory]
	// days since the last reward, combo, shown before -> combo after (-1: no dialog); a shown dialog gives combo + 1 goods
	[InlineData(1, 1, true, 2)]
	[InlineData(1, 4, true, 0)]
	[InlineData(3, 2, true, 0)]
	[InlineData(0, 2, true, -1)]
	[InlineData(1, 1, false, -1)]
	public void OnANewDayTheDailyRewardGivesTheComboDaysGoodsAndSaves(int days, int combo, bool showing, int after)
	{
		int today = Variables.GetCurrentDay();
		using Session s = MapTests.Map(v =>
		{
			v.reward_last_day = today - days;
			v.reward_days_combo = combo;
			v.showing_daily_bonus = showing;
		});
		GlobalGame.buying_rubies = true;
		string shown = s.Run("wait 2.5", "click DialogLogo(Clone)", "wait 5", "show DialogManager");
		Variables vars = Saver.Instance.vars;
		Assert.Equal(after >= 0, shown.Contains("DialogDailyReward"));
		// diamonds less one plus every bag count is the goods given. Combo 1 a day later becomes 2
		// with three goods; combo 4, or a gap of 3 days, restarts at 0 with one good; the same
		// day, or showing off, gives no dialog.
		Assert.Equal(after >= 0 ? after + 1 : 0, vars.diamonds - 1 + vars.bag_counts.Sum());
		// The flag ends true in every row, even the one that starts it false.
		Assert.True(vars.showing_daily_bonus);
		s.Quit();
		s.Start("GlobalMap");
		// After a restart a shown reward saved today and the new combo; otherwise both keep their
		// old values.
		Assert.Equal((after >= 0 ? today : today - days, after >= 0 ? after : combo), (Saver.Instance.vars.reward_last_day, Saver.Instance.vars.reward_days_combo));
	}

	[Fact]
	public void TestModesTabShowsTheDailyRewardForASavedComboPastItsFloors()
	{
		using Session s = MapTests.Map(v => v.reward_days_combo = 7);
		XmlSaver.instance.is_test = true;
		// is_test lets Tab open the daily reward, which for combo 7 shows floor_4.
		Assert.Contains("floor_4", s.Run("wait 0.5", "key Tab", "wait 1", "show DialogDailyReward"));
		Assert.Equal(0, Host.exceptions);
	}
}
