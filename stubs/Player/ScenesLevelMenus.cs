// The level scene's menus (called from LevelScene): the HUD buttons btn_options, btn_restart and
// btn_market, the options dialog with its restart and quit dialogs, the confirmation, the bonus
// market and the tutorial help the level code shows.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static void LevelMenus(Level level, Hud hud, DialogManager dm)
	{
		Build.Add<ButtonBase>((GameObject)Build.Get(level, "btn_options"));
		foreach (string name in new[] { "btn_restart", "btn_market" }) Build.Make<ButtonBase>(name, hud.transform).SetButtonListener(level);

		Dialog<DialogLevelOptions>(dm, "btn_sound", "btn_music", "btn_wiki", "btn_restart", "btn_quit", "btn_close");
		Dialog<DialogConfirmation>(dm, "btn_yes", "btn_no", "btn_close");
		Dialog<DialogRestartLevel>(dm, "btn_restart", "btn_close");
		Dialog<DialogQuitToMap>(dm, "btn_continue", "btn_quit", "btn_close");
		// A click anywhere on the tutorial dialog closes it.
		Dialog<DialogTutorialHelp>(dm);

		// The market: the shop dialog under the name the level asks for, one MarketSlot a good.
		DialogShop market = Dialog<DialogShop>(dm, "btn_close");
		market.name = "DialogBonusMarket";
		Build.Set(market, "slot_h", 70f);
		object scroll = Build.Get(market, "scroll_manager");
		Object.DestroyImmediate((GameObject)Build.Get(scroll, "content"));
		Build.Set(scroll, "content", Build.Get(market, "content"));
		MarketSlot slot = Build.Prefab<MarketSlot>("MarketSlot");
		Build.Buttons(slot, "btn_buy");
		Build.Set(market, "pref_market_slot", slot.gameObject);
	}
}
