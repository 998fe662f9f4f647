// The level scene's menus (called from LevelScene): the HUD buttons btn_options, btn_restart and
// btn_market, the options dialog with its restart and quit dialogs, the confirmation, the bonus
// market, the energy and diamond shops and the tutorial help the level code shows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static void LevelMenus(Level level, Hud hud, DialogManager dm)
	{
		Build.Add<ButtonBase>((GameObject)Build.Get(level, "btn_options"));
		foreach (string name in new[] { "btn_restart", "btn_market" }) Build.Obj(name, hud.transform).AddComponent<ButtonBase>().SetButtonListener(level);

		Dialog<DialogLevelOptions>(dm, "btn_sound", "btn_music", "btn_wiki", "btn_restart", "btn_quit", "btn_close");
		IList<GameObject> dialogs = (IList<GameObject>)Build.List(dm, "dialogs_prefabs");
		Confirmation(dialogs);
		Dialog<DialogRestartLevel>(dm, "btn_restart", "btn_close");
		Dialog<DialogQuitToMap>(dm, "btn_continue", "btn_quit", "btn_close");
		TutorialHelp(dialogs);
		// The market: the shop dialog under the name the level asks for.
		Shop(dialogs).name = "DialogBonusMarket";
		// The game-over and restart dialogs send the player to these shops.
		EnergyShop(dialogs);
		DiamondShop(dialogs);
	}
}
