// J12 hero and bag, J13 shops, the rewarded ad of J28: the map's dialogs through the Player.
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Each test sets up a save, drives the map's dialogs with Player commands and then reads the
/// results straight from Saver.Instance.vars, so the asserts check the saved state and not only
/// what the screen shows.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Builds a map session whose save has the inventory, shop and quests turned on, the given
	/// energy and diamonds, and one of each named item in the bag; a name passed twice ends up as
	/// one slot with count 2, as jewel_2 shows in the first test.
	/// </summary>
	static Session Bag(int energy, int diamonds, params string[] items)
	{
		Session s = MapTests.Map(v =>
		{
			v.have_inventory = v.have_shop = v.have_quests = true;
			v.energy = energy;
			v.diamonds = diamonds;
			GlobalGame.use_food = true;
			foreach (string item in items) v.ChangeBagItem(item, 1);
		});
		// Set both inside the save setup and after MapTests.Map returns, so food is on when the
		// session runs.
		GlobalGame.use_food = true;
		s.Run("wait 0.1");
		return s;
	}

	[Fact]
	public void TheHeroListsTheBagEatsFoodAndSellsAfterTheConfirmation()
	{
		using Session s = Bag(2, 0, "bag_item_food_3", "jewel_2", "jewel_2");
		// "2 / 5" is the energy over its cap of 5; the slots list food_3 with count 1, then
		// jewel_2 with count 2.
		string hero = s.Run("click btn_inventory", "wait 1", "show DialogHero");
		Assert.Contains("text=\"2 / 5\"", hero);
		Assert.Matches("sprite=bag_item_food_3\n.*text=\"1\"\n.*\n.*sprite=jewel_2\n.*text=\"2\"", hero);
		// Eating food_3 (worth 5) at energy 2 gives 7, which is 2 over the cap, so two food_1 come
		// back and take food_3's place in the list.
		s.Run("click SlotBagItem(Clone)#0", "wait 1", "click DialogItemInfo/core_sell_eat/btn_eat", "wait 1");
		Variables v = Saver.Instance.vars;
		Assert.Equal(5, v.energy);
		Assert.Equal(new[] { "jewel_2", "bag_item_food_1" }, v.bag_items);
		Assert.Contains("sprite=bag_item_food_1", s.Run("show SlotBagItem(Clone)#1"));
		// Sell only asks first; the item goes only when btn_yes is clicked.
		s.Run("click SlotBagItem(Clone)#1", "wait 1", "click DialogItemInfo/core_sell_eat/btn_sell", "wait 1");
		Assert.Contains("Sell this item?", s.Run("show DialogConfirmation"));
		s.Run("click DialogConfirmation/btn_yes", "wait 1");
		// One food_1 sold for 1 diamond leaves its count at 1 next to the two jewels.
		Assert.Equal(1, v.diamonds);
		Assert.Equal(new[] { 2, 1 }, v.bag_counts);
		s.Run("click SlotBagItem(Clone)#1", "wait 1", "click DialogItemInfo/core_sell_eat/btn_eat", "wait 1");
		// At full energy eating is refused with a notice and the food stays in the bag.
		Assert.Contains("not hungry", s.Run("show DialogInfo"));
		Assert.Equal(1, v.GetBadItemCount("bag_item_food_1"));
		Assert.Equal(0, Host.exceptions);
	}

	[Theory]
	// energy, food eaten -> food_2 and food_1 given back (the energy over 5, in threes then ones)
	[InlineData(4, "bag_item_food_3", 1, 1)]
	[InlineData(3, "bag_item_food_2", 0, 1)]
	[InlineData(0, "bag_item_food_3", 0, 0)]
	public void FoodOverFullEnergyComesBackAsSmallerFood(int energy, string food, int food_2, int food_1)
	{
		using Session s = Bag(energy, 0, food);
		s.Run("click btn_inventory", "wait 1", "click SlotBagItem(Clone)#0", "wait 1", "click DialogItemInfo/core_sell_eat/btn_eat", "wait 0.1");
		Variables v = Saver.Instance.vars;
		// food_3 is worth 5 energy and food_2 is worth 3, capped at 5; for example, 4 + 5 = 9 is 4
		// over, which comes back as one food_2 (3) and one food_1 (1), while 3 + 3 = 6 gives one
		// food_1 and 0 + 5 gives nothing back.
		Assert.Equal(System.Math.Min(5, energy + (food == "bag_item_food_3" ? 5 : 3)), v.energy);
		Assert.Equal(food_2, v.GetBadItemCount("bag_item_food_2"));
		Assert.Equal(food_1, v.GetBadItemCount("bag_item_food_1"));
		Assert.Equal(0, v.GetBadItemCount(food));
	}

	[Fact]
	public void TheShopBuysIntoTheBagWithDiamondsAndRefusesWithoutOrWhenTheBagIsFull()
	{
		using Session s = Bag(5, 4, "bag_item_food_1");
		// With this flag on, btn_buy#3 buys bonus_extra_key.
		Saver.Instance.vars.have_bonus_extra_key = true;
		Assert.Contains("text=\"Roast meat\"", s.Run("click btn_shop", "wait 1", "show DialogShop"));
		// The map has no HUD: a bought bonus goes into the bag.
		s.Run("click btn_buy#0", "click btn_buy#3", "click btn_buy#1", "click btn_buy#1");
		Variables v = Saver.Instance.vars;
		Assert.Equal(0, v.diamonds);
		Assert.Equal(new[] { "bag_item_food_1", "bonus_extra_key", "bag_item_food_2" }, v.bag_items);
		Assert.Equal(new[] { 2, 1, 1 }, v.bag_counts);
		// Three buys went through, yet the bag-items quest stands at 2.
		Assert.Equal(2, v.quests_count[v.quests_id.IndexOf(Info.quest_to_buy_10_bag_items)]);
		v.diamonds = 5;
		// Fills every free slot up to DialogHero.max_slot_count with distinct items, so the next
		// buy has no room and costs nothing.
		for (int i = v.bag_items.Count; i < DialogHero.max_slot_count; i++) v.ChangeBagItem("item_" + i, 1);
		s.Run("click btn_buy#0");
		Assert.Equal(5, v.diamonds);
	}

	[Fact]
	public void AfterALevelLeftWithThreeInventoryItemsTheMapShopStillSellsGoodsAndBonuses()
	{
		using Session s = LevelTests.Layout("Key 0 1;Hammer 1 1;Torchlight 2 1");
		// Each floor click picks up the item lying on it, so the hero leaves the level holding
		// three.
		s.Run("click floor_0_1", "wait 1", "click floor_1_1", "wait 1", "click floor_2_1", "wait 1");
		Variables v = Saver.Instance.vars;
		(v.showed_comics, v.have_shop, v.have_bonus_extra_key, v.diamonds) = (true, true, true, 5);
		GlobalGame.use_food = true;
		// Escape opens the pause menu; quitting goes back through the logo dialog to the map.
		s.Run("key Escape", "wait 0.5", "click btn_quit", "wait 5", "click DialogLogo(Clone)", "wait 2");
		s.Run("click btn_shop", "wait 1", "click btn_buy#0", "click btn_buy#3");
		Assert.Equal(new[] { "bag_item_food_1", "bonus_extra_key" }, Saver.Instance.vars.bag_items);
	}

	[Fact]
	public void TheEnergyShopBuysEnergyThenWithoutDiamondsOpensTheDiamondShopWhereRubiesAreSold()
	{
		using Session s = Bag(1, 3);
		GlobalGame.buying_rubies = true;
		// From energy 1 and 3 diamonds, slot 2 gives +3 energy for 2 diamonds.
		s.Run("click EnergyPanel/btn_add", "wait 1", "click DialogEnergyShop/btn_slot_2", "wait 0.1");
		Variables v = Saver.Instance.vars;
		Assert.Equal((4, 1), (v.energy, v.diamonds));
		// With 1 diamond left, slot 3 changes nothing and opens the diamond shop instead.
		s.Run("click DialogEnergyShop/btn_slot_3", "wait 0.1");
		Assert.Equal((4, 1), (v.energy, v.diamonds));
		Assert.Contains("DialogDiamondShop", s.Run("wait 1", "show DialogManager"));
		// Slot 1 spends the last diamond to bring energy to the cap of 5 and closes the energy
		// shop.
		s.Run("click DialogDiamondShop/btn_close", "wait 1", "click DialogEnergyShop/btn_slot_1", "wait 1.5");
		Assert.Equal((5, 0), (v.energy, v.diamonds));
		Assert.DoesNotContain("DialogEnergyShop", s.Run("show DialogManager"));
	}

	[Fact]
	public void TheDiamondShopsAdButtonTurnsOnWhenTheAdHasLoadedAndAShownAdAddsDiamondsAndSaves()
	{
		using Session s = Bag(5, 0);
		GlobalGame.buying_rubies = true;
		string shop = s.Run("click DiamondsPanel/btn_add_rubies", "wait 1", "show DialogDiamondShop");
		// The normal sprite rather than the grey one means the ad has loaded.
		Assert.Contains("img_btn_show_ad_fon_normal", shop);
		Assert.DoesNotContain("img_btn_show_ad_fon_grey", shop);
		Assert.Contains("REWARDAPPROVEDINFO", s.Run("click DialogDiamondShop/btn_show_ad", "wait 0.2"));
		Assert.Equal(1, Saver.Instance.vars.diamonds);
		// Restarting the scene reloads the save, so the reward must already have been written.
		s.Start("GlobalMap");
		Assert.Equal(1, Saver.Instance.vars.diamonds);
	}
}
