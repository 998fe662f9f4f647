// The host's builder of the global map's dialogs of the hero and bag, the shops, quests, collections
// and the daily reward, and of the MyApplovin object the ad network sends its events to.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	/// <summary>Adds the hero, shop, quest, collection and daily reward dialogs, and MyApplovin.</summary>
	static void MapBagDialogs(IList<GameObject> dialogs)
	{
		Build.Obj("MyApplovin").AddComponent<MyApplovin>();

		// The hero: stats, exp, energy (hidden on PC) and 16 bag slots in a 4x4 grid.
		DialogHero hero = Dialog<DialogHero>(dialogs, "btn_close");
		SlotBagItem bag_slot = Build.Prefab<SlotBagItem>("SlotBagItem");
		Build.Set(hero, "pref_bag_item_slot", bag_slot.gameObject);
		Energy((EnergyPanel)Build.Get(hero, "energy_panel"));
		Transform grid = Build.Obj("positions", hero.transform).transform;
		for (int i = 0; i < DialogHero.max_slot_count; i++)
		{
			Build.List(hero, "positions").Add(Build.Obj("pos_" + i, grid, 80f * (i % 4) - 120f, 100f - 80f * (i / 4)).transform);
		}
		// A bag item's info: food can be eaten or sold, anything else sold.
		DialogItemInfo info = Dialog<DialogItemInfo>(dialogs, "btn_close");
		ButtonsIn(Build.Get(info, "core_sell"), "btn_sell");
		ButtonsIn(Build.Get(info, "core_sell_eat"), "btn_eat", "btn_sell");
		Dialog<DialogInfo>(dialogs, "btn_close");

		MarketSlot market = Build.Prefab<MarketSlot>("MarketSlot");
		Build.Buttons(market, "btn_buy");
		ListDialog<DialogShop>(dialogs, "pref_market_slot", market, 70f);
		Dialog<DialogDiamondShop>(dialogs, "btn_show_ad", "btn_close");

		ListDialog<DialogQuests>(dialogs, "pref_slot_quest", Build.Prefab<SlotQuest>("SlotQuest"), 107f);

		// A collection: its good and up to three jewel prices; the exchange shows a copy of it.
		SlotCollection collection = Build.Prefab<SlotCollection>("SlotCollection");
		collection.gameObject.AddComponent<ScrollElement>();
		for (int i = 0; i < 3; i++) Build.List(collection, "prices").Add(Build.Make<PriceCollection>("price_" + (i + 1), collection.transform, 70f * i, 0f));
		DialogCollections collections = ListDialog<DialogCollections>(dialogs, "pref_slot_collection", collection, 110f);
		ButtonsIn(Build.Get(collections, "btns_test"), "btn_add_jewel", "btn_clear_jewels", "btn_cleat_slots");
		Build.Set(Dialog<DialogExchange>(dialogs, "btn_yes", "btn_no", "btn_close"), "pref_slot_collection", collection.gameObject);

		// The daily reward: five floors, floor N with N chests.
		DailyFloor floor = Build.Prefab<DailyFloor>("DailyFloor");
		Build.Set(floor, "pref_daily_reward", Build.Prefab<DailyReward>("DailyReward").gameObject);
		DialogDailyReward daily = Dialog<DialogDailyReward>(dialogs, "btn_close");
		Build.Set(daily, "pref_daily_floor", floor.gameObject);
		Transform core = ((GameObject)Build.Get(daily, "core")).transform;
		for (int i = 0; i < 5; i++) Build.List(daily, "floors_pos").Add(Build.Obj("floor_" + (i + 1), core, 0f, 100f * i - 200f));
	}

	/// <summary>A dialog listing slots made from a prefab, slot_h apart, in content scrolled by its manager.</summary>
	static T ListDialog<T>(IList<GameObject> dialogs, string prefab_field, Component slot, float slot_h) where T : DialogBase
	{
		T dialog = Dialog<T>(dialogs, "btn_close");
		Build.Set(dialog, prefab_field, slot.gameObject);
		ScrollManager scroll = (ScrollManager)Build.Get(dialog, "scroll_manager");
		Object.DestroyImmediate(scroll.transform.Find("content").gameObject);
		Build.Set(scroll, "content", Build.Get(dialog, "content"));
		Build.Set(dialog, "slot_h", slot_h);
		return dialog;
	}

	/// <summary>Buttons under a part of a listener (they talk to the listener above it).</summary>
	static void ButtonsIn(object parent, params string[] names)
	{
		foreach (string name in names) Build.Make<ButtonBase>(name, ((GameObject)parent).transform);
	}
}
