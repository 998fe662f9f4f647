/*
 * In-level options dialog that toggles sound and music, offers quit, restart and wiki, and mirrors
 * the saved sound and music flags in its off icons. Quit and restart act at once when energy was
 * charged before play, and otherwise go through a confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelOptions : DialogBase
{
    [SerializeField] private GameObject sound_off;
    [SerializeField] private GameObject music_off;

    public override void Show()
    {
        base.Show();

        sound_off.SetActive(!Saver.Instance.vars.sound_on);
        music_off.SetActive(!Saver.Instance.vars.music_on);
    }

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            // Reads the saved flag, inverts it, applies it to the sound manager and the off icon,
            // then stores it back in the saved variables.
            case "btn_sound":
                bool sound_on = Saver.Instance.vars.sound_on;
                sound_on = !sound_on;

                SoundManager.Instance.SetSoundOn(sound_on);
                sound_off.SetActive(!sound_on);

                Saver.Instance.vars.sound_on = sound_on;
            break;
            case "btn_music":
                bool music_on = Saver.Instance.vars.music_on;
                music_on = !music_on;

                SoundManager.Instance.SetMusicOn(music_on);
                music_off.SetActive(!music_on);

                Saver.Instance.vars.music_on = music_on;
            break;
            case "btn_quit":
                // When energy was charged before play, quitting costs nothing more, so no
                // confirmation is shown.
                if (GlobalGame.take_energy_before_play_level)
                {
                    Level.Instance.QuitToLevels();
                }
                else
                {
                    DialogManager.Instance.ShowDialog("DialogQuitToMap");
                }
            break;
            case "btn_restart":
                if (GlobalGame.take_energy_before_play_level)
                {
                    Level.Instance.Restart();
                }
                else
                {
                    DialogManager.Instance.ShowDialog("DialogRestartLevel");
                }
            break;
            case "btn_wiki":
                // Opens the wiki at the last object it showed, if the dialog was created.
                DialogWiki dlg_wiki = DialogManager.Instance.ShowDialog<DialogWiki>("DialogWiki");
                if (dlg_wiki != null) dlg_wiki.ShowLastOpenObject();
            break;
            case "btn_close": Close(); break;
        }
	}
}
