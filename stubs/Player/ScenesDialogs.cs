// The host's builders of the dialogs that both the global map and the level show: the
// confirmation, the tutorial help, the shop, the energy shop and the diamond shop with the
// MyApplovin object the ad network sends its events to.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Confirmation(IList<GameObject> dialogs)
	{
		DialogConfirmation confirm = Dialog<DialogConfirmation>(dialogs, "btn_yes", "btn_no", "btn_close");
		Build.Set(confirm, "fons", new tk2dBaseSprite[] { confirm.transform.Find("btn_yes").gameObject.AddComponent<tk2dSprite>(), confirm.transform.Find("btn_no").gameObject.AddComponent<tk2dSprite>() });
	}

	/// <summary>A click on the tutorial dialog closes it; its circle spotlights the button it names.</summary>
	static void TutorialHelp(IList<GameObject> dialogs)
	{
		DialogTutorialHelp tutor = Dialog<DialogTutorialHelp>(dialogs);
		Build.Set(tutor, "pref_circle_fade", Build.Prefab<CircleFade>("CircleFade").gameObject);
	}

	/// <summary>The shop: one MarketSlot a good.</summary>
	static DialogShop Shop(IList<GameObject> dialogs)
	{
		MarketSlot slot = Build.Prefab<MarketSlot>("MarketSlot");
		Build.Buttons(slot, "btn_buy");
		return ListDialog<DialogShop>(dialogs, "pref_market_slot", slot, 70f);
	}

	static void EnergyShop(IList<GameObject> dialogs)
	{
		DialogEnergyShop shop = Dialog<DialogEnergyShop>(dialogs, "btn_slot_1", "btn_slot_2", "btn_slot_3", "btn_diamond_shop", "btn_close");
		Energy((EnergyPanel)Build.Get(shop, "energy_panel"));
		for (int i = 1; i <= 3; i++) Build.List(shop, "fx_popups").Add(shop.transform.Find("btn_slot_" + i).gameObject.AddComponent<FxPopup>());
	}

	static void DiamondShop(IList<GameObject> dialogs)
	{
		Build.Obj("MyApplovin").AddComponent<MyApplovin>();
		Dialog<DialogDiamondShop>(dialogs, "btn_show_ad", "btn_close");
	}
}
