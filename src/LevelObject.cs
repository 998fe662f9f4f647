/*
 * A grid-placed game piece whose behaviour is picked mostly by comparing its GameObject name with
 * the string constants below. Init finds its sprites, chooses wall art by level pack and adds a
 * click popup to interactive kinds. SetPosition maps a grid cell to world space, with a depth that
 * depends on the kind. Update runs the fade-out on delete, the elastic create and show scaling,
 * and delayed turns toward the hero. Action, IsCanAction and Step decide what happens when the
 * hero interacts or shares the cell. Subclasses hook in through AwakeLevelObject,
 * UpdateLevelObject and the virtual Init, Action, Burn, CheckPlace and GetResistance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelObject : MonoBehaviour 
{
	public int X;
	public int Y;
	/// <summary>
	/// Monster.Init sets this before calling base Init, so the popup check in Init already sees it.
	/// </summary>
	[HideInInspector] public bool is_monster;
	[HideInInspector] public bool is_item;
	[HideInInspector] public Transform  tr;
	[SerializeField] protected tk2dSprite sprite;
	[SerializeField] protected tk2dSprite shadow;
	/// <summary>
	/// While set, Update fades and grows the object, and IsBlock and Action treat it as gone.
	/// </summary>
	private bool is_deleting;
	private float delete_timer;
	private float delete_time = 0.5f;
	/// <summary>
	/// Zero means idle. The elastic methods start it at 0.001 so that the &gt; 0 test in Update
	/// picks it up.
	/// </summary>
	private float create_timer;
	private float create_time = 1f;
	private float show_timer;
	private float show_time = 0.5f;
	/// <summary>
	/// Counts down each frame. When it drops below zero, UpdateTurn flips the object once to face
	/// the hero.
	/// </summary>
	private float turn_delay;
	private HelpNeedHover need_hover;
	public bool can_be_pushed;
	public bool block_for_pushing;
	/// <summary>
	/// Countdown set by ShowWithDelay. ShowWithElastic runs when it crosses below zero.
	/// </summary>
	private float show_delay;
	/// <summary>
	/// Latch: once the hero has reached the secret wall, IsCanAction keeps returning true.
	/// </summary>
	private bool secret_wall_is_finded;
	/// <summary>
	/// Kept so ShowFxBrokenWall can hand the same pack-specific art to the debris effect.
	/// </summary>
	private string sprite_name = string.Empty;
	private FxPopup fx_mouse_down_popup;
	/// <summary>
	/// Cleared once a chest is opened, so later clicks on it do nothing.
	/// </summary>
	private bool is_actionable = true;
	/// <summary>
	/// Switch statements below use literal strings equal to these values, so changing a constant
	/// alone does not change those cases.
	/// </summary>
	public static string Monster_AngryTree 	= "AngryTree";
	public static string Monster_Bat 		= "Bat";
	public static string Monster_Skeleton 	= "Skeleton";
	public static string Monster_Snake 		= "Snake";
	public static string Monster_Spider 	= "Spider";
	public static string Monster_BigSlime 	= "BigSlime";
	public static string Monster_SmallSlime = "SmallSlime";

	public static string Item_Boots 			= "Boots";
	public const string Item_AngryRock 		= "AngryRock";
	public static string Item_Torchlight 		= "Torchlight";
	public const string Item_ScrollMeteorit	= "ScrollMeteorit";
	public const string Item_ScrollPush		= "ScrollPush";
	public static string Item_Shield 			= "Shield";
	public static string Item_Gold 				= "Gold";
	public static string Item_Hammer			= "Hammer";
	public static string Item_Key			 	= "Key";
	public const string Item_PotionLife		= "PotionLife";
	public const string Item_ElixirLife		= "ElixirLife";

	public static string Other_Chest 		= "Chest";
	public static string Other_Door 		= "Door";
	public static string Other_Ladder 		= "Ladder";
	public static string Other_Price 		= "Price";
	public static string Other_SecretWall 	= "SecretWall";
	public static string Other_Wall 		= "Wall";
	public static string Other_BrokenWall 	= "BrokenWall";
	public static string Other_Sentry 		= "Sentry";
	public static string Other_Stings 		= "Stings";
	public static string Other_Trader 		= "Trader";
	public static string Other_Web 			= "Web";
	public static string Other_Hero 		= "Hero";
	public static string Other_Blood 		= "Blood";
	public static string Other_SlimeBlood 	= "SlimeBlood";
	public static string Other_Cinder 		= "Cinder";
	public static string Other_Bones 		= "Bones";

	public static string Other_Jewel 		= "Jewel";
	
	private void Awake ()
	{
		// The transform is cached before the subclass hook runs, so overrides can already use tr.
		tr = transform;
		AwakeLevelObject();
	}
	
	protected virtual void AwakeLevelObject ()
	{
		
	}
	
	public virtual void Init () 
	{
		Variables vars = Saver.Instance.vars;
	
		// Lookup order: the serialized field, then a sprite on this object, then children named
		// "sprite" and "shadow". Shadow is only searched for here when no sprite was found
		// earlier.
		if (sprite == null)
		{
			sprite = GetComponent<tk2dSprite>();
		}

		if (sprite == null)
		{
			for (int i = 0; i < tr.childCount; i++)
			{
				GameObject go = tr.GetChild(i).gameObject;
				if (go.name == "sprite")
				{
					sprite = go.GetComponent<tk2dSprite>();
				}
				else if (go.name == "shadow")
				{
					shadow = go.GetComponent<tk2dSprite>();
				}
			}
		}

		// Falls back to pack 1 without level info. Any pack other than 2 to 4 gets the "_1" art,
		// e.g. pack 3 gives "wall_3" and pack 7 gives "wall_1".
		int level_pack = 1;
		if (Level.Instance.current_info_level != null)
		{
			level_pack = Level.Instance.current_info_level.level_pack;
		}

		if (name == Other_Wall || name == Other_SecretWall)
		{
			sprite_name = "wall_1";
			if (level_pack == 2)
			{
				sprite_name = "wall_2"; 
			}
			else if (level_pack == 3)
			{
				sprite_name = "wall_3"; 
			}
			else if (level_pack == 4)
			{
				sprite_name = "wall_4"; 
			}
			sprite.SetSprite(sprite_name);
		}
		else if (name == Other_BrokenWall)
		{
			sprite_name = "broken_wall_1";
			if (level_pack == 2)
			{
				sprite_name = "broken_wall_2"; 
			}
			else if (level_pack == 3)
			{
				sprite_name = "broken_wall_3"; 
			}
			else if (level_pack == 4)
			{
				sprite_name = "broken_wall_4"; 
			}
			sprite.SetSprite(sprite_name);
		}

		// Only interactive kinds get the press popup; walls, floor decals and the hero do not.
		if (is_item || is_monster
		 || (name == Other_Chest)
		 || (name == Other_Door)
		 || (name == Other_Ladder)
		 || (name == Other_Sentry)
		 || (name == Other_Trader)
		 || (name == Other_Web)
		 || (name == Other_Jewel))
		{
			fx_mouse_down_popup = gameObject.AddComponent<FxPopup>();
			float offset = GlobalGame.is_mobile ? 0.2f : 0.125f;
			fx_mouse_down_popup.Set(false, 0.3f, offset, false);
			if (name == Monster_SmallSlime)
			{
				fx_mouse_down_popup.SetBaseScale(Vector3.one);
			}
		}
	}
	
	/// <summary>
	/// Staggers the appearance along the grid diagonal: cell (2,3) waits 0.5 s. At (0,0) the delay
	/// is 0, so the &gt; 0 test in Update never fires and no show animation starts.
	/// </summary>
	public void ShowWithDelay()
	{
		show_delay = 0.1f * (X + Y);
	}
	
	public virtual void SetPosition (int _x, int _y)
	{
		X = _x;
		Y = _y;
		// The z from the map conversion is replaced, so draw depth depends on the kind and not on
		// the cell.
		Vector3 v = Level.Instance.GetWorldByMap(X,Y);
		v.z = GetPositionZ();
		tr.position = v;
	}
	
	public virtual float GetPositionZ ()
	{
		float z = Layers.Level_Objects;
		// Floor decals go on the floor layer, webs on their own layer, and everything else,
		// including unnamed kinds, on Level_Objects.
		switch(name)
		{
		case "Stings":		z = Layers.Level_OnFloor;break;
		case "SlimeBlood":	z = Layers.Level_OnFloor;break;
		case "Cinder":		z = Layers.Level_OnFloor;break;
		case "Bones": 	 	z = Layers.Level_OnFloor;break;
		case "Blood":		z = Layers.Level_OnFloor;break;
		case "Web":			z = Layers.Level_Web;break;
		}
		return z;
	}
	
	private void Update () 
	{
		// Over delete_time the alpha goes from 1 to 0 and the scale from 1 to 1.5, e.g. after 0.25
		// s t is 0.5, alpha 0.5, scale 1.25. The object is destroyed in the frame t reaches 1.
		if (is_deleting)
		{
			delete_timer += Time.deltaTime;
			float t = delete_timer / delete_time;
			if (t > 1f)
			{
				t = 1f;
			}
			sprite.color = new Color (1f,1f,1f,1f-t);
			tr.localScale = Vector3.one * (1f + 0.5f * t);
			if (t >= 1f)
			{
				Destroy(gameObject);
			}
		}

		// The subclass update runs every frame, even during the delete fade.
		UpdateLevelObject();

		// Create and show both write localScale. If both run in one frame, the show block comes
		// later and its value is kept.
		if (create_timer > 0f)
		{
			create_timer += Time.deltaTime;
			float t = create_timer / create_time;
			if (t > 1f)
			{
				t = 1f;
			}
			tr.localScale = Vector3.one * Easing.EaseOutElastic(t, 0f, 1f, 1f, 1f, 1f);
			if (t >= 1f)
			{
				create_timer = 0f;
			}
		}

		if (show_timer > 0f)
		{
			show_timer += Time.deltaTime;
			float t = show_timer / show_time;
			if (t > 1f)
			{
				t = 1f;
			}
			tr.localScale = Vector3.one * Easing.EaseOutBack(t, 0f, 1f, 1f, 1f);
			if (t >= 1f)
			{
				show_timer = 0f;
			}
		}

		if (show_delay > 0f)
		{
			show_delay -= Time.deltaTime;
			if (show_delay < 0f)
			{
				ShowWithElastic();
			}
		}
	}

	protected virtual void UpdateLevelObject ()
	{
		UpdateTurn();
	}
	
	private void UpdateTurn ()
	{
		// Only monsters, the trader and the sentry turn to face the hero.
		if (!is_monster && name != Other_Trader && name != Other_Sentry)
		{
			return;
		}

		if (turn_delay > 0f)
		{
			turn_delay -= Time.deltaTime;
			// Fires only in the frame the delay crosses zero. A negative scale x is used when the
			// hero is to the right or the object is in column 0, a positive one when the hero is
			// to the left. With the hero at the same x, away from those columns, the facing stays.
			if (turn_delay < 0f)
			{
				Hero hero = Hero.Instance;
				if (hero)
				{
					Vector3 v = tr.localScale;
					if (hero.tr.position.x > tr.position.x || X == 0)
					{
						v.x = -Mathf.Abs(v.x);
						tr.localScale = v;
					}
					else if (hero.tr.position.x < tr.position.x || X == Level.Instance.width)
					{
						v.x = Mathf.Abs(v.x);
						tr.localScale = v;
					}
				}
			}
		}
	}
	
	public bool IsBlock ()
	{
		// Unity's overloaded bool makes a destroyed object test false here.
		if (!gameObject)
		{
			return false;
		}

		// Objects fading out never block. A few torch names always block, and any object that
		// cannot be used yet (walls, locked doors, unpaid sentries) blocks.
		if (is_deleting) 
		{
			return false;
		}

		if (name == "TorchlightInLevel")
		{
			return true;
		}

		if (!IsCanAction())
		{
			return true;
		}

		if (name == "DecorTorch")
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Door 200, broken wall 100, everything else 0 unless a subclass overrides this.
	/// </summary>
	public virtual float GetResistance()
	{
		if (name == Other_Door)
		{
			return 200;
		}
		if (name == Other_BrokenWall)
		{
			return 100;
		}
		return 0;
	}

	public bool IsCanAction()
	{
		// SecretWall is usable once the hero stands on it or can act on its cell, and the latch
		// keeps it usable. Walls never are. BrokenWall needs a Hammer, Door a Key, and Sentry at
		// least 2 gold. Any other name is usable.
		switch (name)
		{
		case "SecretWall":
			if (secret_wall_is_finded)
			{
				return true;
			}
			else if (Hero.Instance.CheckActionPos(X, Y)
				  || (Hero.Instance.X == X && Hero.Instance.Y == Y))
			{
				secret_wall_is_finded = true;
				return true;
			}
			return false;
		case "Wall":
			return false;
		case "BrokenWall":
			if (Hud.Instance.FindItem(Item_Hammer))
			{
				return true;
			}
			return false;
		case "Door":
			if (Hud.Instance.FindItem(Item_Key))
			{
				return true;
			}
			return false;
		case "Sentry":
			if (Hud.Gold >= 2)
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Names the hover image for a blocked object. An empty string means nothing to show, e.g. for
	/// plain walls.
	/// </summary>
	public string WhatNeedType()
	{
		switch (name)
		{
		case "Door":
			return Item_Key;
		case "Sentry":
			return "GoldX2";
		case "BrokenWall":
			return Item_Hammer;
		case "Darkness":
			return Item_Torchlight;
		}
		return string.Empty;
	}

	public int WhatNeedCount()
	{
		switch (name)
		{
		case "Sentry":
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Only one hover exists at a time. While it is alive, further calls return early and play no
	/// sound. It is placed 70 units above the object.
	/// </summary>
	public void ShowNeedHover(string image)
	{
		if (need_hover)
		{
			return;
		}
		Vector3 v = tr.position + new Vector3(0, 70, 0);
		v.z = Layers.Level_Effects;	
		GameObject g = Level.Instance.CreateGameObject("HelpNeedHover", v);
		if (g)
		{
			need_hover = g.GetComponent<HelpNeedHover>();
		}
		if (need_hover)
		{
			need_hover.SetSprite(image);
		}
		if (image == Item_Key)
		{
			SoundManager.Instance.PlaySound("unlock");
		}
		else
		{
			SoundManager.Instance.PlaySound("hover");
		}
	}

	public void IsNeedShowNeedHoverOrNot()
	{
		if (need_hover)
		{
			return;
		}
		// Shows a hint only when the object is blocked and a requirement is known.
		if (!IsCanAction())
		{
			string s = WhatNeedType();
			if (s != string.Empty)
			{
				ShowNeedHover(s); 
			}
		}
	}

	/// <summary>
	/// Unregisters from the level and destroys at once, with no fade.
	/// </summary>
	public virtual void Delete ()
	{
		Level.Instance.DeleteLevelObject(this);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The level forgets the object at once, but the GameObject lives until Update finishes the
	/// fade. It is unparented and moved to the effects layer for that fade.
	/// </summary>
	public void DeleteWithEffect ()
	{
		Level.Instance.DeleteLevelObject(this);
		is_deleting = true;
		tr.parent = null;

		Vector3 v = tr.position;
		v.z = Layers.Level_Effects;
		tr.position = v;
	}
	
	public void ShowWithElastic ()
	{
		show_timer = 0.001f;
		// Scale starts at zero so the object does not show at full size before the first animated
		// frame.
		tr.localScale = Vector3.zero;
	}

	public void CreateWithElastic ()
	{
		create_timer = 0.001f;
		tr.localScale = Vector3.zero;
	}
	
	public virtual void Step () 
	{
		// Compares grid cells, not world positions.
		bool is_on_me = (Hero.Instance.X == this.X && Hero.Instance.Y == this.Y);
		switch (name)
		{
		case "Sentry":
			TurnByHero(Random.Range(0.1f, 0.5f));
			break;
		case "SecretWall":
			if (is_on_me)
			{
				Vector3 v = tr.position;
				// While the hero stands on the secret wall, the wall sits one unit below the
				// hero's z and is drawn at 75% alpha. Leaving the cell restores full alpha but not
				// the z.
				v.z = Hero.Instance.tr.position.z - 1f;
				tr.position = v;

				Color c = sprite.color;
				c.a = 0.75f;
				sprite.color = c;
			}
			else 
			{
				Color c = sprite.color;
				c.a = 1f;
				sprite.color = c;
			}
			break;
		case "Trader":
			if (is_on_me)
			{
				// Hides the trader while the hero is on its cell. The shadow reference must be set
				// for traders.
				sprite.gameObject.SetActive(false);
				shadow.gameObject.SetActive(false);
			}
			else 
			{
				sprite.gameObject.SetActive(true);
				shadow.gameObject.SetActive(true);
			}
			TurnByHero(Random.Range(0.1f, 0.5f));
			break;
		case "Ladder":
			if (is_on_me)
			{
				Vector3 v = tr.position;
				v.z = Hero.Instance.tr.position.z + 1f;
				tr.position = v;
			}
			break;
		}
	}

	public void TurnByHero (float delay)
	{
		// The hero never turns itself. Other pieces wait the given delay, e.g. a random 0.1 to 0.5
		// s.
		if (name != "Hero")
		{
			turn_delay = delay;
		}
	}

	private void ShowFxBrokenWall ()
	{
		// The debris effect spawns at the hero and reuses sprite_name so the chunks match the
		// wall's pack.
		Vector3 v = Hero.Instance.tr.position;
		v.z = Layers.Level_Effects;
		GameObject g = Level.Instance.CreateGameObject("FxWallBroken", v);
		ImagesChanger changer = null;
		if (g)
		{
			changer = g.GetComponent<ImagesChanger>();
		}
		if (changer)
		{
			changer.SetSprites(sprite_name);
		}
		SoundManager.Instance.PlaySound("kick_rock");
	}	

	public void OpenDoor()
	{
		Level.PlaySound("Door");
		Level.PlaySound ("Beads");
		DeleteWithEffect();
	}
	
	public virtual void Burn ()
	{
	}

	public virtual void CheckPlace ()
	{
	}

	public void Push (int new_x, int new_y)
	{
		// The offset is taken before SetPosition overwrites X and Y. The object moves to the new
		// cell at once, and only the child sprites slide.
		int dx = new_x - this.X;
		int dy = new_y - this.Y;
		SetPosition(new_x, new_y);
		StartCoroutine(AnimatePush(dx, dy));
	}

	private IEnumerator AnimatePush (int dx, int dy)
	{
		// ±1 from the facing sign, so the slide still starts on the correct side when the object
		// is mirrored.
		float factor = tr.localScale.x / Mathf.Abs(tr.localScale.x);
		Vector3 spr_finish = sprite.transform.localPosition;
		// 50 units per cell. For an unmirrored push with dx = 1, the sprite starts 50 units to the
		// left of its rest position, and with dy = 1 it starts 50 units up.
		Vector3 spr_start = spr_finish + new Vector3(-dx * factor, dy) * 50f;
		
		Vector3 sh_finish = Vector3.zero;
		Vector3 sh_start = Vector3.zero;

		if (shadow)
		{
			sh_finish = shadow.transform.localPosition;
			sh_start = sh_finish + new Vector3(-dx * factor, dy) * 50f;
		}

		float timer = 0f;
		// The slide takes 0.3 s with cubic ease-out. Objects are re-sorted after each frame.
		float time = 0.3f;
		while (true)
		{
			timer += Time.deltaTime;
			float t = timer / time;
			if (t > 1f)
			{
				t = 1f;
			}
			float easing = Easing.easeOutCubic(t, 0f, 1f, 1f);
			sprite.transform.localPosition = spr_start + (spr_finish - spr_start) * easing;
			if (shadow)
			{
				shadow.transform.localPosition = sh_start + (sh_finish - sh_start) * easing;
			}
			yield return 0;
			Level.Instance.SortLevelObjects();
			if (t >= 1f)
			{
				break;
			}
		}
		// Runs only after the slide ends, so placement effects such as spikes happen once the
		// sprite has arrived.
		CheckPlace();
	}

	public virtual void FxMouseDownPopup ()
	{
		if (fx_mouse_down_popup)
		{
			fx_mouse_down_popup.Play();
		}
	}

	public virtual void Action (){
		// Objects fading out and opened chests ignore clicks. Otherwise a hint hover may show
		// first and the kind-specific action follows.
		if (is_deleting)
		{
			return;
		}
		if (!is_actionable)
		{
			return;
		}
		IsNeedShowNeedHoverOrNot();
		
		switch (name)
		{
		case "Ladder":
			if (Hero.Instance.CheckActionPos(X, Y) == true)
			{
				Level.Instance.StartGameWin();
			}
			break;
		case "Wall":
			// The fire-hammer bonus breaks even plain walls and is not removed from the inventory.
			if (Hud.Instance.FindItem("bonus_fire_hammer"))
			{
				ShowFxBrokenWall ();
				Delete();
			}
			break;
		case "BrokenWall":
			// A carried Hammer is used up first. The bonus hammer only applies when no Hammer is
			// carried.
			if (Hud.Instance.FindItem(Item_Hammer))
			{
				Hud.Instance.RemoveItemByName(Item_Hammer, true);
				ShowFxBrokenWall ();
				Delete ();
			}
			else if (Hud.Instance.FindItem("bonus_fire_hammer"))
			{
				ShowFxBrokenWall ();
				Delete ();
			}
			break;
		case "Door":
			// The magic-key bonus is checked first, so a carried Key is only used up when the
			// bonus is not active.
			if (Level.Instance.IsUseBonus ("bonus_magic_key"))
			{
				Level.PlaySound("Door");
				Level.PlaySound ("Beads");
				DeleteWithEffect();
			}
			else if (Hud.Instance.FindItem("Key"))
			{
				Level.PlaySound("Door");
				Level.PlaySound ("Beads");
				Hud.Instance.RemoveItemByName(Item_Key, true);
				DeleteWithEffect();
			}
			break;
		case "Chest":
			if (Hero.Instance.CheckActionPos(X, Y))
			{
				// Opening needs both reach and a Key. It uses up the key, gives 3 gold and
				// switches to the open sprite once.
				if (Hud.Instance.FindItem(Item_Key))
				{
					is_actionable = false;
					if (sprite)
					{
						sprite.SetSprite("Chest_open");
					}
					Hud.Instance.ChangeGold(3);
					Vector3 pos = new Vector3(tr.position.x, tr.position.y + 40.0f, Layers.Level_Effects);
					GameObject go = Level.Instance.CreateGameObject("FxPickUpItem", pos);
					FxPickUpItem fxpui = null;
					if (go)
					{
						fxpui = go.GetComponent<FxPickUpItem>();
					}
					if (fxpui)
					{
						fxpui.sprite.SetSprite("Gold");
					}
					Level.PlaySound("OpenDoor");
					Level.PlaySound ("Beads");
					Level.PlaySound("Coin");
					Hud.Instance.RemoveItemByName(Item_Key, true);
				}
				else 
				{
					ShowNeedHover("Key");
				}
			}
			break;
		case "Sentry":
			// Paying 2 gold removes the sentry at once, with no fade.
			if (Hud.Gold >= 2)
			{
				Hud.Instance.ChangeGold(-2);
				Delete();
			}
			break;
		}
	}
}
