/*
 * Options dialog. Show mirrors the saved sound and music flags, builds a version label and picks
 * which buttons appear on this platform. ButtonPressByName routes each button name to its action.
 * The sound and music toggles update the sound manager, the off marker and the saved flag
 * together. The full-screen button switches between the desktop resolution and a window three
 * quarters of its height at the same aspect ratio. Other buttons open the wiki, credits or
 * delete-save confirmation, load the comics scene, close the dialog or quit.
 */
using UnityEngine;

public class DialogOptions : DialogBase
{
	[SerializeField] GameObject sound_off;
	[SerializeField] GameObject music_off;
	[SerializeField] tk2dTextMesh txt_version;

	[SerializeField] FxPopup fx_full_screen_check_popup;
	[SerializeField] GameObject full_screen_check;

	[SerializeField] GameObject btn_delete_saves;
	[SerializeField] GameObject btn_full_screen;

	[SerializeField] GameObject btn_replay_kit;
	[SerializeField] GameObject check_replay_kit;
	[SerializeField] FxPopup fx_check_replay_kit_popup;
	[SerializeField] GameObject img_btn_replay_kit_normal;
	[SerializeField] GameObject img_btn_replay_kit_grey;

	public override void Show()
	{
		base.Show();

		sound_off.SetActive(!Saver.Instance.vars.sound_on);
		music_off.SetActive(!Saver.Instance.vars.music_on);

		// The label is the game version, then a store letter ("s" when Steam is enabled and
		// initialized, otherwise "n"), then the first letter of the loaded language or "l" if none
		// is loaded.
		string version_store = "n";
		string version_lang = "l";

		if(GlobalGame.is_steam && SteamManager.Initialized)
		{
			version_store = "s";
		}

		if(Langs.instance.loaded_lang != string.Empty)
		{
			version_lang = Langs.instance.loaded_lang.Substring(0, 1);
		}

		txt_version.text = GlobalGame.version + version_store + version_lang;

		// PC shows only the full-screen button, iOS shows only the replay kit button, and every
		// other platform shows only delete-saves.
		if(GlobalGame.is_pc)
		{
			btn_delete_saves.SetActive(false);
			btn_full_screen.SetActive(true);
			btn_replay_kit.SetActive(false);

			full_screen_check.SetActive(Screen.fullScreen);
		}
		else if(GlobalGame.is_ios)
		{
			btn_delete_saves.SetActive(false);
			btn_full_screen.SetActive(false);

			btn_replay_kit.SetActive(true);
			check_replay_kit.SetActive(GlobalGame.replay_kit_on);
			img_btn_replay_kit_normal.SetActive(GlobalGame.replay_kit_active);
			img_btn_replay_kit_grey.SetActive(!GlobalGame.replay_kit_active);
		}
		else
		{
			btn_delete_saves.SetActive(true);
			btn_full_screen.SetActive(false);
			btn_replay_kit.SetActive(false);
		}
	}

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		// Each toggle starts from the saved flag and writes the inverted value back after updating
		// the sound manager and the marker.
		case "btn_sound": bool snd_on = Saver.Instance.vars.sound_on;
			snd_on = !snd_on;
			SoundManager.Instance.SetSoundOn(snd_on);
			sound_off.SetActive(!snd_on);
			Saver.Instance.vars.sound_on = snd_on;
			break;
		case "btn_music": bool music_on = Saver.Instance.vars.music_on;
			music_on = !music_on;
			SoundManager.Instance.SetMusicOn(music_on);
			music_off.SetActive(!music_on);
			Saver.Instance.vars.music_on = music_on;
			break;
		case "btn_wiki":
			// Every open dialog, including this one, is destroyed before the wiki opens at its
			// "Ladder" entry.
			DialogManager.Instance.DestroyAllDialogs();
			DialogBase db = DialogManager.Instance.ShowDialog("DialogWiki");
			DialogWiki dw = null;
			if(db != null)
			{
				dw = db.GetComponent<DialogWiki>();
			}

			if(dw != null)
			{
				dw.ShowObject("Ladder");
			}

			break;
		case "btn_comics":
			// Intro is set and outro cleared on these statics before the comics scene loads.
			ComicsManager.is_intro = true;
			ComicsManager.is_outro = false;

			SceneTools.Instance.LoadScene("Comics");
			break;
		case "btn_delete_save":
			DialogConfirmation.type = "conf_delete_saves";
			DialogManager.Instance.ShowDialog("DialogConfirmation");
			break;
		case "btn_full_screen":
			bool fs_on = Screen.fullScreen;
			fs_on = !fs_on;
			full_screen_check.SetActive(fs_on);

			if(fs_on)
			{
				Resolution res = Screen.currentResolution;
				Screen.SetResolution(res.width, res.height, true);
				fx_full_screen_check_popup.Play();
			}
			else 
			{
                Resolution res = Screen.currentResolution;
                // Example: a 1920×1080 desktop gives an aspect ratio of about 1.778, so the window
                // becomes about 1440×810.
                float a = ((float)res.width) / ((float)res.height);
				Screen.SetResolution((int)(res.height * 0.75f * a), (int)(res.height * 0.75f), false);
			}

			Screen.fullScreen = fs_on;
			break;
		case "btn_replay_kit":
			// Without an active replay kit the press does nothing; the grey button image marks
			// that state.
			if(GlobalGame.replay_kit_active)
			{
				bool replay_on = GlobalGame.replay_kit_on;
				replay_on = !replay_on;
				check_replay_kit.SetActive(replay_on);

				if(replay_on)
				{
					fx_check_replay_kit_popup.Play();
				}

				GlobalGame.replay_kit_on = replay_on;

				SetReplayKit(GlobalGame.replay_kit_on);
			}
			break;
		case "btn_credits":
			DialogManager.Instance.ShowDialog("DialogCredits");
			break;
		case "btn_close":
			Close();
			break;
		case "btn_quit":
			Application.Quit();
			break;
		}
	}

	public void SetReplayKit(bool value)
	{
    }
}
