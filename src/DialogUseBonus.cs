/*
 * Plays a queue of start bonuses one at a time. Each bonus shows its card, fades its description
 * out, optionally flies the card to a target cell, then applies its effect on the level and starts
 * the next bonus. Set fills the queue and FinishShow starts it, while UpdateDialog drives the
 * timed steps through UpdateAction and FinishAction. The current bonus, action and target fields
 * hold the state for the bonus in progress. When the queue runs out the dialog closes, and Hide
 * advances the level stack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogUseBonus : DialogBase {
	[SerializeField] tk2dSprite img_card;
	[SerializeField] tk2dSprite img_flying_item;
	[SerializeField] Text txt_desc;
	[SerializeField] Transform card_base_pos;
	
	private List<string> bonuses = new List<string>();
	private string bonus = string.Empty;
	private string action = string.Empty;
	private float action_timer;
	/// <summary>
	/// Default only; StartAction sets the length of every step it starts.
	/// </summary>
	private float action_time = 2.0f;
	/// <summary>
	/// (-1,-1) means the current bonus has no target cell; each check tests x &gt;= 0.
	/// </summary>
	private Vector2 action_lvl_pos = Vector2.one * -1.0f;
	private LevelObject action_lvl_obj;
	
	//----------------------------------------------------------------
	void Awake()
	{
		img_card.gameObject.SetActive( false );
		img_flying_item.gameObject.SetActive( false );
		txt_desc.text = string.Empty;
	}
	//----------------------------------------------------------------
	void OnMouseDown()
	{
	}
	//----------------------------------------------------------------
	public void Set(List<string> bonus_names)
	{
		
		bonuses.Clear();
		for(int i=0; i<bonus_names.Count; i++)
		{
			bonuses.Add(bonus_names[i]);
		}
	}
	//----------------------------------------------------------------
	protected override void FinishShow()
	{
		base.FinishShow();
		StartBonus();
	}
	//----------------------------------------------------------------
	protected override void UpdateDialog()
	{
		base.UpdateDialog();
		UpdateAction();
	}
	public override void Hide()
	{
		base.Hide();
		Level.Instance.NextLevelStack();
	}
	void StartBonus()
	{
		// An empty queue closes the dialog, which is how the chain of bonuses ends.
		if(bonuses.Count <= 0)
		{
			Close();
			return;
		}
		bonus = bonuses[0];
		bonuses.RemoveAt(0);
		StatisticManager.UseBonus(bonus);
		action_lvl_pos.x = -1.0f;
		action_lvl_pos.y = -1.0f;
		action_lvl_obj = null;
		Saver.Instance.vars.AddScore( 10 );
		// Life and coin target a random free cell, the key a random door and the fire scroll a
		// random monster. Steps and respawn have no target, so they skip the flight.
		switch(bonus)
		{
			case "bonus_extra_steps":
				break;
			case "bonus_extra_life":
				action_lvl_pos = GetFreePlace();
				break;
			case "bonus_extra_coin":
				action_lvl_pos = GetFreePlace();
				img_flying_item.SetSprite("Gold");
				break;
			case "bonus_extra_key":
				action_lvl_obj = GetRandomLevelObject("Door");
				img_flying_item.SetSprite("Key");
				break;
			case "bonus_extra_scroll_fire":
				action_lvl_obj = GetRandomLevelObject("Monster");
				img_flying_item.SetSprite("ScrollMeteorit");
				break;
			case "bonus_extra_respawn":
				break;
		}
		txt_desc.text = Langs.instance.GetWord(bonus + "_desc");
		// A found object supplies the target cell; if none was found the target stays (-1,-1).
		if(action_lvl_obj != null)
		{
			action_lvl_pos.x = action_lvl_obj.X;
			action_lvl_pos.y = action_lvl_obj.Y;
		}
		StartAction("show_card");

	}
	void StartAction(string act)
	{
		action = act;
		action_timer = 0.0f;
		switch(action)
		{
			case "show_card":
				img_card.transform.localScale = Vector3.one;
				img_card.transform.position = card_base_pos.position;
				img_card.gameObject.SetActive(true);
				img_card.SetSprite(bonus);
				Color col = img_card.color;
				col.a = 1.0f;
				img_card.color = col;
				action_time = 1.0f;
				break;
			case "hide_desc":
				action_time = 0.5f;
				break;
			case "img_flying_item":
				action_time = 1.0f;
				break;
		}
	}
	void UpdateAction()
	{
		if(action == string.Empty)
		{
			return;
		}
		action_timer += Time.deltaTime;
		// Progress runs from 0 to 1 over action_time: for hide_desc (0.5 s), 0.3 s in gives pr
		// 0.6.
		float pr = action_timer / action_time;
		if(pr > 1.0f)
		{
			pr = 1.0f;
		}
		switch(action)
		{
			case "show_card":
				float scale = Easing.EaseOutElastic(pr,0.0f,1.0f,1.0f,1.0f,1.0f);
				img_card.transform.localScale = Vector3.one * scale;
				Color col = Color.white;
				col.a = pr;
				txt_desc.color = col;
				break;
			case "hide_desc":
				col = txt_desc.color;
				col.a = 1.0f - pr;
				txt_desc.color = col;
				break;
			case "img_flying_item":
				// start is the card's current position, so each frame covers fraction pr of the
				// remaining distance, and the card lands on end when pr reaches 1. With no target
				// the card stays in place while it fades.
				Vector3 start = img_card.transform.position;
				Vector3 end = img_card.transform.position;
				if(action_lvl_pos.x >= 0.0f)
				{
					end = Level.Instance.GetWorldByMap(action_lvl_pos.x, action_lvl_pos.y);
					end.z = card_base_pos.position.z;
				}
				img_card.transform.position = start + (end - start)*pr;
				col = img_card.color;
				col.a = 1.0f - pr;
				img_card.color = col;
				break;
		}
		if(pr >= 1.0f)
		{
			FinishAction();
		}
	}
	void FinishAction()
	{
		switch(action)
		{
			case "show_card":
				StartAction("hide_desc");
				break;
			case "hide_desc":
				// A bonus without a target cell skips the flight and applies at once.
				if(action_lvl_pos.x >= 0.0f)
				{
					StartAction("img_flying_item");
				}
				else
				{
					UseBonus();
				}
				break;
			case "img_flying_item":
				img_card.gameObject.SetActive(false);
				img_card.transform.position = card_base_pos.position;
				UseBonus();
				break;
		}
	}
	void UseBonus()
	{
		if(bonus == string.Empty)
		{
			return;
		}
		// Clearing action stops UpdateAction before the next bonus starts.
		action = string.Empty;
		switch(bonus)
		{
			case "bonus_extra_steps":
				// Only the first non-null ladder is opened, because the break leaves the loop
				// after it.
				List<LevelObject> ladders = Level.Instance.GetLevelObjects(LevelObject.Other_Ladder);
				foreach(LevelObject lvl_obj in ladders)
				{
					if(lvl_obj)
					{
						Ladder ladder = lvl_obj.GetComponent<Ladder>();
						if(ladder)
						{
							ladder.OpenLadder();
						}
						break;
					}
				}
				break;	
			case "bonus_extra_life":
				if(action_lvl_pos.x >= 0.0f)
				{
					Level.Instance.CreateLevelObject("ExtraLife", (int)action_lvl_pos.x, (int)action_lvl_pos.y);
				}
				break;
			case "bonus_extra_coin":
				if(action_lvl_pos.x >= 0.0f)
				{
					Level.Instance.CreateLevelObject("Gold", (int)action_lvl_pos.x, (int)action_lvl_pos.y);
				}
				break;
			case "bonus_extra_key":
				if(action_lvl_obj != null)
				{
					action_lvl_obj.OpenDoor();
				}
				break;
			case "bonus_extra_scroll_fire":
				if(action_lvl_obj != null)
				{
					Monster monster = action_lvl_obj.GetComponent<Monster>();
					if(monster)
					{
						monster.Burn();
					}
				}
				break;
			case "bonus_extra_respawn":
				Hero.Instance.Respawn();
				break;
		}
		bonus = string.Empty;
		// Chains to the next queued bonus, or closes the dialog when none are left.
		StartBonus();
	}
	LevelObject GetRandomLevelObject(string obj_name)
	{
		List<LevelObject> list = null;
		if(obj_name == "Monster")
		{
			list = new List<LevelObject>();
			List<LevelObject> objs = Level.Instance.GetLevelObjects();
			foreach(LevelObject obj in objs)
			{
				if(obj.is_monster)
				{
					list.Add(obj);
				}
			}
		}
		else
		{
			list = Level.Instance.GetLevelObjects(obj_name);
		}
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
		// can be picked.
		if(list.Count > 0)
		{
			return list[Random.Range(0, list.Count)];
		}
		return null;
	}
	Vector2 GetFreePlace()
	{
		// Stays (-1,-1) when the level lists no free places, which later skips the flight and the
		// object creation.
		Vector2 free_place = Vector2.one * -1.0f;
		List<Vector2> list = Level.Instance.GetFreePlaces();
		if(list.Count > 0)
		{
			free_place = list[Random.Range(0, list.Count)];
		}
		return free_place;
	}
	
	
	
	
}
