/*
 * Shows a tutorial card whose title and description come from Langs by tutorial id; for some ids
 * it also highlights a named scene object with a circle fade. Set must run before FinishShow,
 * which finds that object and spawns the fade. UpdateDialog keeps the fade on the object each
 * frame, and a click closes the dialog and hides the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogTutorialHelp : DialogBase {
	[SerializeField] GameObject pref_circle_fade;
	[SerializeField] Text txt_tut_name;
	[SerializeField] Text txt_tut_desc;

	private CircleFade circle_fade;
	private string fade_pos_name = string.Empty;
	private Transform fade_obj_transform;

	//-------------------------------------------------------------------
	public void Set(string tut_id)
	{
		txt_tut_name.text = Langs.instance.GetWord(tut_id);
		txt_tut_desc.text = Langs.instance.GetWord(tut_id + "_desc");
		// Only the three menu tutorials name an object to highlight; the other ids leave
		// fade_pos_name unchanged.
		switch(tut_id)
		{
		case "tutor_inventory":
			fade_pos_name = "btn_inventory";
			break;
		case "tutor_collections":
			fade_pos_name = "btn_collections";
			break;
		case "tutor_quests":
			fade_pos_name = "btn_quests";
			break;
		case "tut_jewel":
			break;
		case "tut_diamonds":
			break;
		case "tut_energy":
			break;
		}
	}
	protected override void FinishShow()
	{
		base.FinishShow();
		GameObject pos_obj = GameObject.Find(fade_pos_name);
		if(pos_obj)
		{
			Vector3 pos = pos_obj.transform.position;
			pos.z = 10.0f;
			fade_obj_transform = pos_obj.transform;
			GameObject new_fade = Instantiate(pref_circle_fade, pos, Quaternion.identity) as GameObject;
			if(new_fade)
			{
				circle_fade = new_fade.GetComponent<CircleFade>();
			}
			if(circle_fade)
			{
				circle_fade.transform.SetParent(this.transform);
				// The fade is placed at the target's offset from the dialog with z 100, replacing
				// the z 10 used when it was instantiated.
				circle_fade.transform.localPosition = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, 100.0f);

				circle_fade.Show();
			}
		}
	}
	protected override void UpdateDialog()
	{
		base.UpdateDialog();
		// Reading the target's position every frame keeps the fade on it if the target moves.
		if(fade_obj_transform != null && circle_fade)
		{
			Vector3 pos = fade_obj_transform.position - this.transform.position;
			pos.z = 100.0f;
			circle_fade.transform.localPosition = pos;
		}
	}
	void OnMouseDown()
	{
		// Clicks while the dialog is hiding are ignored.
		if(this.hide)
		{
			return;
		}
		Close();
		if(circle_fade)
		{
			circle_fade.Hide();
		}
	}
}
