/*
 * Prepares the dialog shown before a level starts. Set writes the 1-based level title, lights the
 * earned stars and lists up to three start bonuses that the save owns and the current level can
 * use, laying them out in a centered row; when none is listed, a play or replay door is shown
 * instead. The play button may spend one energy, then applies the chosen bonuses and moves the
 * level on. FinishShow creates a resource panel that Hide later deactivates, so Hide expects
 * FinishShow to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

public class DialogStartLevel : DialogBase {
	[SerializeField] Text txt_title;
	[SerializeField] List<GameObject> stars = new List<GameObject>();
	[SerializeField] Transform bonuses_panel;
	[SerializeField] GameObject pref_bonus_start_level;
	[SerializeField] GameObject stars_panel;
	[SerializeField] Transform res_pos;
	[SerializeField] GameObject door_play;
	[SerializeField] GameObject door_replay;
	[SerializeField] GameObject food_price;
	
	private GameObject res_panel;
	private List<BonusStartLevel> bonuses = new List<BonusStartLevel>();
	private int level_num = -1;
	/// <summary>
	/// Stays -1 when level_num has no saved entry, which hides every star and the stars panel.
	/// </summary>
	private int stars_left = -1;

	//------------------------------------------------------------------------
	protected override void StartDialog()
	{
		if(!GlobalGame.use_food)
		{
			food_price.SetActive( false );
		}
	}
	//------------------------------------------------------------------------
	public void Set(int _level_num)
	{
		Variables vars = Saver.Instance.vars;
		level_num = _level_num;
		txt_title.text = Langs.instance.GetWord("level") + " " + (level_num + 1).ToString();
		//stars
		if(level_num >= 0 && level_num < vars.levels_stars.Count)
		{
			stars_left = vars.levels_stars[level_num];
		}
		for(int i=0; i<stars.Count; i++)
		{
			// Star i is lit when i+1 <= stars_left: with 2 stars earned and 3 star images, the
			// first two show.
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
		// A bonus is offered only when the save owns it and the level has a use for it: a free
		// cell for coin and life, a door for the key, a monster for the fire scroll.
		if(vars.have_bonus_extra_coin)
		{
			if(FindFreePlace())
			{
				ls_bonuses.Add("bonus_extra_coin");
			}
		}
		if(vars.have_bonus_extra_key)
		{
			if(FindDoors())
			{
				ls_bonuses.Add("bonus_extra_key");
			}
		}
		if(vars.have_bonus_extra_scroll_fire)
		{
			if(FindMonsters())
			{
				ls_bonuses.Add("bonus_extra_scroll_fire");
			}
		}
		if(vars.have_bonus_extra_life)
		{
			if(FindFreePlace())
			{
				// Life is added only while fewer than three bonuses are listed, so the row holds
				// at most three.
				if(ls_bonuses.Count < 3)
				{
					ls_bonuses.Add("bonus_extra_life");
				}
			}
		}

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
				// Centers the row on x 0 in steps of 140: three bonuses get x -140, 0 and 140; two
				// get -70 and 70.
				pos.x = 140*i - ls_bonuses.Count*140/2 + 70;
				if(stars_left <= 0)
				{
					pos.y = 50.0f;
				}
				new_bonus.transform.localPosition = pos;
				bonus.Set(ls_bonuses[i]);
				bonuses.Add(bonus);
			}
		}
		// No stars earned shows door_play, otherwise door_replay.
		if(ls_bonuses.Count <= 0)
		{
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
		// Marks every cell free, clears each cell that holds a level object, and reports whether
		// any cell is still free.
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
		// With this flag set, the level loads through DialogLoading when allowed, and the bonus
		// handling below is skipped.
		if(GlobalGame.show_dialog_start_level_in_global_map)
		{
			if(Level.IsCanPlayLevelAtExpLevel(level_num))
			{
				DialogLoading.PlayLevel(level_num);
			}
			return;
		}
		foreach(BonusStartLevel bonus in bonuses)
		{
			// Each bonus the player switched on costs one bag item, and its id is added to
			// Level.bonuses.
			if(bonus.GetUse())
			{
				string id = bonus.GetId();
				Saver.Instance.vars.ChangeBagItem(id, -1);
				Level.bonuses.Add(id);
			}
		}
		if(Level.bonuses.Count > 0)
		{
			
		}
		
		Level.Instance.NextLevelStack();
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
				// With food and energy cost on, one energy is spent before playing. With no energy
				// left the dialog stays open: the hero dialog opens on its food view if the bag
				// holds any of the three food items, otherwise the energy shop opens.
				if(GlobalGame.use_food)
				{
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
		if(GlobalGame.use_food)
		{
			// Food mode uses the full resource panel. Otherwise the diamonds-only panel is
			// anchored to the upper right, with its first child offset to (-170, -60).
			res_panel = Level.Instance.CreateGameObject("ResPanel", Vector3.zero);
		}
		else
		{
			res_panel = Level.Instance.CreateGameObject("ResPanelDiamondsOnly", res_pos.localPosition);
			if( !GlobalGame.is_pc)
			{
			}
			CameraAnchor anchor = null;
			if(res_panel)
			{
				anchor = res_panel.GetComponent<CameraAnchor>();
			}
			if(anchor)
			{
				anchor.SetAnchor(CameraAnchor.EAnchor.UpperRight);
				res_panel.transform.GetChild(0).localPosition = new Vector3(-170,-60);
			}
		}
		if(res_panel)
		{
			// Whichever panel was made is reparented under res_pos and centered on it.
			res_panel.transform.SetParent(res_pos.transform);
			res_panel.transform.localPosition = Vector3.zero;
		}
	}
	
	
	
	
}
