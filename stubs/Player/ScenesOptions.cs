// The host's builder of the map's options dialogs: options, credits, wiki, tutorial help and the
// test mode's cheat dialog, as prefabs of the map's DialogManager.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The options, credits, wiki, tutorial help and cheat dialogs.</summary>
	static void OptionsDialogs(IList<GameObject> dialogs)
	{
		DialogOptions options = Dialog<DialogOptions>(dialogs, "btn_sound", "btn_music", "btn_wiki", "btn_comics",
			"btn_delete_saves", "btn_full_screen", "btn_replay_kit", "btn_credits", "btn_close", "btn_quit");
		// The field btn_delete_saves holds the button whose case is btn_delete_save.
		options.transform.Find("btn_delete_saves").name = "btn_delete_save";

		// The credits prefab: a plain dialog (shown, closed) carrying the empty DialogCredits.
		NamedDialog<DialogBase>(dialogs, "DialogCredits", "btn_close").gameObject.AddComponent<DialogCredits>();

		Dialog<DialogWiki>(dialogs, "btn_next", "btn_prev", "btn_close");

		// A click on the tutorial dialog closes it; its circle spotlights the button it names.
		DialogTutorialHelp tutor = Dialog<DialogTutorialHelp>(dialogs);
		Build.Set(tutor, "pref_circle_fade", Build.Prefab<CircleFade>("CircleFade").gameObject);

		Dialog<DialogChits>(dialogs, "btn_unlock_levels", "btn_delete_save", "btn_level", "btn_add_ruby",
			"btn_add_energy", "btn_close", "btn_daily_reward", "btn_add_day", "btn_open_treasury", "btn_add_exp_level",
			"btn_change_lang", "btn_ru", "btn_en", "btn_set_ach", "btn_clear_ach", "btn_load_ach", "btn_stop_anim", "btn_win_all_lvls");
	}
}
