/*
 * Continue closes the dialog. Quit charges one energy when energy is not taken before play, then
 * returns to the level list.
 */
using UnityEngine;

public class DialogQuitToMap : DialogBase
{
	[SerializeField] Transform jewels_pos;
	
	protected override void StartDialog()
	{
	}

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_continue":
			Close();
			break;
		case "btn_quit":
			if(!GlobalGame.take_energy_before_play_level)
			{
				Saver.Instance.vars.ChangeEnergy(-1);
			}

			Level.Instance.QuitToLevels();

			break;
		}
	}
}
