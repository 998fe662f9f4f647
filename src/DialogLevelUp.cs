/*
 * Shows a level-up dialog for a given experience level. Set writes the level number and calls
 * Unlocking, which grants whatever that level unlocks and fills the unlock panel. When nothing is
 * unlocked, Set moves the star and reward panel to their locked positions and hides the unlock
 * panel. Unlocking writes flags and bag items into the saved variables and sets the global
 * tutorial type, so calling it twice for the same level grants its items twice. Showing the dialog
 * adds one diamond, a mouse press hides it through the dialog manager, and each frame the glow
 * sprite rocks back and forth.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelUp : DialogBase
{
	[SerializeField] tk2dSprite glow;
	[SerializeField] tk2dTextMesh txt_exp_level;

	[SerializeField] GameObject exp_star;
	[SerializeField] Transform exp_star_lock_pos;
	[SerializeField] GameObject reward_panel;
	[SerializeField] Transform reward_panel_lock_pos;
	[SerializeField] GameObject unlock_panel;
	[SerializeField] Transform unlock_object_pos;
	[SerializeField] tk2dSprite image_unlock_object;
	[SerializeField] Text txt_unlock_object;
	[SerializeField] Text txt_click_to_close;

	/// <summary>
	/// Seconds accumulated across dialog updates; it is the phase of the glow's rotation.
	/// </summary>
	float glow_timer;

	public void Set(int exp_level)
	{
		txt_exp_level.text = exp_level.ToString();

		// Unlocking returns false for any level outside 2 to 9, and only then are the star and
		// reward panel moved and the unlock panel hidden.
		if(!Unlocking(exp_level))
		{
			exp_star.transform.position = exp_star_lock_pos.position;
			reward_panel.transform.position = reward_panel_lock_pos.position;
			unlock_panel.SetActive(false);
		}

		// The key becomes "click_to_close" on PC and "tap_to_close" otherwise.
		txt_click_to_close.text = Langs.instance.GetWord((GlobalGame.is_pc ? "click" : "tap") + "_to_close");
	}

	/// <summary>
	/// Maps levels 2 through 9 to one unlock each by writing saved flags, bag items or the tutorial
	/// type, and returns false for every other level without touching the panel.
	/// </summary>
	public bool Unlocking(int exp_level)
	{
		bool result = true;

		Variables vars = Saver.Instance.vars;

		string bonus_name = string.Empty;

		switch(exp_level)
		{
		case 2: vars.have_inventory = true;
			GlobalMap.show_tutor_type = "tutor_inventory";
			image_unlock_object.SetSprite("btn_bag");
			txt_unlock_object.text = Langs.instance.GetWord(GlobalMap.show_tutor_type);
			// Level 2 adds a single food item only when the game uses food.
			if (GlobalGame.use_food)
			{
				vars.ChangeBagItem("bag_item_food_3", 1);
			}
			break;
		case 3:	GlobalMap.show_tutor_type = "tutor_collections";
			vars.have_shop = true;
			image_unlock_object.SetSprite("Trader");
			txt_unlock_object.text = Langs.instance.GetWord(GlobalMap.show_tutor_type);
			break;
		case 4: vars.have_quests = true;
			GlobalMap.show_tutor_type = "tutor_quests";
			image_unlock_object.SetSprite("icon_quest");
			txt_unlock_object.text = Langs.instance.GetWord(GlobalMap.show_tutor_type);
			break;
		case 5: GlobalMap.show_tutor_type = "tutor_treasury";
			vars.have_treasury = true;
			image_unlock_object.SetSprite("jewel_1");
			txt_unlock_object.text = Langs.instance.GetWord(GlobalMap.show_tutor_type);
			break;
		// Levels 6 to 9 each set a bonus flag, use the bonus name as both sprite and language key,
		// and add three of that bonus to the bag.
		case 6: bonus_name = "bonus_extra_coin";
			vars.have_bonus_extra_coin = true;
			image_unlock_object.SetSprite(bonus_name);
			vars.ChangeBagItem(bonus_name, 3);
			txt_unlock_object.text = Langs.instance.GetWord(bonus_name);
			break;
		case 7: bonus_name = "bonus_extra_scroll_fire"; 
			vars.have_bonus_extra_scroll_fire = true;
			image_unlock_object.SetSprite(bonus_name); 
			txt_unlock_object.text = Langs.instance.GetWord(bonus_name);
			vars.ChangeBagItem(bonus_name, 3);
			break;
		case 8: bonus_name = "bonus_extra_key"; 
			vars.have_bonus_extra_key = true; 
			image_unlock_object.SetSprite(bonus_name);
			txt_unlock_object.text = Langs.instance.GetWord(bonus_name);
			vars.ChangeBagItem(bonus_name, 3);
			break;
		case 9: bonus_name = "bonus_extra_life"; 
			vars.have_bonus_extra_life = true; 
			image_unlock_object.SetSprite(bonus_name);
			txt_unlock_object.text = Langs.instance.GetWord(bonus_name);
			vars.ChangeBagItem(bonus_name, 3);
			break;
		default: result = false; break;
		}

		if(result)
		{
			// Every unlocked icon starts at 0.6 scale.
			image_unlock_object.transform.localScale = Vector3.one * 0.6f;
		}

		// The level 4 icon is enlarged to 1.1. The test reads the shared static, which this method
		// leaves unchanged for levels it does not unlock.
		if(GlobalMap.show_tutor_type == "tutor_quests")
		{
			image_unlock_object.transform.localScale = Vector3.one * 1.1f;
		}

		return result;
	}

	public override void Show()
	{
		base.Show();

		Saver.Instance.vars.diamonds++;
	}

	void OnMouseDown()
	{
		DialogManager.Instance.HideDialog(this);
	}

	protected override void UpdateDialog()
	{
		base.UpdateDialog();

		glow_timer += Time.deltaTime;
		// The angle is sin(t × 0.5) × 15, so the glow swings between -15 and 15 degrees with a
		// period of about 12.6 seconds (2π / 0.5).
		glow.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Sin(glow_timer * 0.5f) * 15f);
	}
}
