/*
 * Prepares the level dialog shown on the global map. Set writes the 1-based level title, builds a
 * preview of the level and lights the earned stars; it then shows a play door when no stars are
 * earned, or a replay door otherwise. Play spends one energy when energy cost is on, then loads
 * the level through DialogLoading if the player's level allows it. FinishShow instantiates the
 * resource panel prefab at energy_pos, and Hide deactivates it, so FinishShow must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

public class DialogStartLevelOnGlobalMap : DialogBase {
	[SerializeField] Text txt_title;
	[SerializeField] GameObject btn_play;
	[SerializeField] List<GameObject> stars = new List<GameObject>();
	[SerializeField] Transform bonuses_panel;
	[SerializeField] GameObject pref_bonus_start_level;
	[SerializeField] GameObject pref_res_panel;
	[SerializeField] GameObject stars_panel;
	[SerializeField] Transform energy_pos;
	[SerializeField] GameObject door_play;
	[SerializeField] GameObject door_replay;
	
	private GameObject res_panel;
	private List<BonusStartLevel> bonuses = new List<BonusStartLevel>();
	private int level_num = -1;
	private int stars_left = -1;
	public void Set(int _level_num)
	{
		Variables vars = Saver.Instance.vars;
		level_num = _level_num;
		txt_title.text = Langs.instance.GetWord("level") + " " + (level_num + 1).ToString();
		// GetComponentInChildren needs a PreviewLevel somewhere under this dialog; without one it
		// returns null and the Create call throws.
		GetComponentInChildren<PreviewLevel>().Create(level_num);
		//stars
		if(level_num >= 0 && level_num < vars.levels_stars.Count)
		{
			// A level number outside the saved list leaves stars_left at -1, so every star and the
			// stars panel are hidden.
			stars_left = vars.levels_stars[level_num];
		}
		for(int i=0; i<stars.Count; i++)
		{
			if( (i+1) <= stars_left )
			{
				stars[i].SetActive(true);
			}
			else
			{
				stars[i].SetActive(false);
			}
		}
		if(stars_left <= 0)
		{
			stars_panel.SetActive(false);
		}
		
		
		
		door_play.SetActive( false );
		door_replay.SetActive( false );
		//bonuses
		List<string> ls_bonuses = new List<string>();
		
		for(int i=0; i<ls_bonuses.Count; i++)
		{
			
			GameObject new_bonus = Instantiate(pref_bonus_start_level, Vector3.zero, Quaternion.identity) as GameObject;
			BonusStartLevel bonus = null;
			if(new_bonus)
			{
				bonus = new_bonus.GetComponent<BonusStartLevel>();
			}
			if(bonus)
			{
				new_bonus.transform.parent = this.bonuses_panel.transform;
				
				Vector3 pos = Vector3.zero;
				pos.x = 140*i - ls_bonuses.Count*140/2 + 70;
				if(stars_left == 0)
				{
					pos.y = 50.0f;
				}
				new_bonus.transform.localPosition = pos;
				bonus.Set(ls_bonuses[i]);
				bonuses.Add(bonus);
			}
		}
		if(ls_bonuses.Count <= 0)
		{
			// No stars earned shows door_play, otherwise door_replay.
			if(stars_left <= 0)
			{
				door_play.SetActive( true );
				
			}
			else
			{
				door_replay.SetActive( true );
			}
		}
		
	}
	bool FindDoors()
	{
		List<LevelObject> doors = Level.Instance.GetLevelObjects("Door");
		return doors.Count > 0;
	}
	bool FindMonsters()
	{
		List<LevelObject> objs = Level.Instance.GetLevelObjects();
		foreach(LevelObject obj in objs)
		{
			if(obj.is_monster)
			{
				return true;
			}
		}
		return false;
	}
	bool FindFreePlace()
	{
		Level lvl = Level.Instance;
		Array2d<bool> free_places = new Array2d<bool>(lvl.width, lvl.height);
		for(int i=0; i<lvl.width; i++)
		{
			for(int j=0; j<lvl.height; j++)
			{
				free_places.Set(i,j,true);
			}
		}
		List<LevelObject> objs = lvl.GetLevelObjects();
		foreach(LevelObject obj in objs)
		{
			free_places.Set(obj.X, obj.Y, false);
		}
		for(int i=0; i<lvl.width; i++)
		{
			for(int j=0; j<lvl.height; j++)
			{
				if(free_places.Get(i,j))
				{
					return true;
				}
				
			}
		}
		return false;
	}
	void PlayLevel()
	{
		// Loads only when Level.IsCanPlayLevelAtExpLevel accepts level_num.
		if(Level.IsCanPlayLevelAtExpLevel(level_num))
		{
			DialogLoading.PlayLevel(level_num);
		}
	}
	//------------------------------------------------------------------------
	//Buttons
	//------------------------------------------------------------------------
	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);
		Variables vars = Saver.Instance.vars;
		switch(btn_name)
		{
			case "btn_play":
				// With energy cost on, one energy is spent before playing. With no energy left the
				// dialog stays open: the hero dialog opens on its food view if the bag holds any
				// of the three food items, otherwise the energy shop opens.
				if(GlobalGame.take_energy_before_play_level)
				{
					if(vars.energy > 0)
					{
						vars.ChangeEnergy(-1);
						PlayLevel();
						Close();
					}
					else
					{
						if(vars.have_inventory)
						{
							if(vars.GetBagItemIndex("bag_item_food_1") >= 0 || vars.GetBagItemIndex("bag_item_food_2") >= 0 || vars.GetBagItemIndex("bag_item_food_3") >= 0)
							{
								DialogHero dlg_hero = DialogManager.Instance.ShowDialog<DialogHero>("DialogHero");
								if(dlg_hero)
								{
									dlg_hero.need_show_food = true;
								}
							}
							else
							{
								DialogManager.Instance.ShowDialog("DialogEnergyShop");
							}
						}
						else
						{
							DialogManager.Instance.ShowDialog("DialogEnergyShop");
						}
					}
				}
				else
				{
					PlayLevel();
					Close();
				}
				break;
			case "btn_quit":
				// With energy cost on, quitting goes straight to the level list; otherwise the
				// DialogQuitToMap dialog is shown.
				if(GlobalGame.take_energy_before_play_level)
				{
					Level.Instance.QuitToLevels();
				}
				else
				{
					DialogManager.Instance.ShowDialog("DialogQuitToMap");
				}
				break;
		}
	}
	protected override void FinishShow()
	{
		base.FinishShow();
		ShowResPanel();
	}
	public override void Hide()
	{
		base.Hide();
		res_panel.SetActive(false);
	}
	private void ShowResPanel()
	{
		// SetParent keeps the world position by default, so the panel's local position is set
		// again to energy_pos inside this dialog.
		res_panel = Instantiate(pref_res_panel, energy_pos.localPosition, Quaternion.identity) as GameObject;
		if(res_panel)
		{
			res_panel.transform.SetParent(this.gameObject.transform);
			res_panel.transform.localPosition = energy_pos.localPosition;
		}
	}
	
	
	
	
}
