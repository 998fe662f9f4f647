/*
 * Handles a pickup lying on a level cell. Init sets its depth, turns a Price marker on the same
 * cell into a price-tag child sprite, and makes scrolls and the angry rock bob. Action, run from
 * the hero's CheckPlace, goes on only if the hero acted on this cell or the item is the angry
 * rock; it then takes gold freely, charges one gold for priced items, and refuses when a web is on
 * the cell or the three-slot inventory is full. PickUp applies the effect by name, spawns a fly-up
 * effect and removes the object from the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : LevelObject
{
	private GameObject price;

	private Vector3 flying_base_pos = Vector3.zero;
	private bool is_flying = false;
	private float flying_timer = 0;

	public override void Init()
	{
		base.Init();

		is_item = true;
		Vector3 pos = transform.position;
		pos.z = Layers.Level_Item;
		transform.position = pos;

		List<LevelObject> prices = Level.Instance.GetLevelObjects(X, Y, "Price");
		if(prices.Count > 0)
		{
			// The marker is removed and destroyed; from now on a non-null price field means the
			// item costs one gold.
			Level.Instance.DeleteLevelObject(prices[0]);
			Object.Destroy(prices[0].gameObject);

			pos = transform.position;
			pos.z -= 1;
			GameObject priceObject = Level.Instance.CreateGameObject("Image", pos);
			tk2dSprite sp = null;
			if(priceObject != null)
			{
				sp = priceObject.GetComponent<tk2dSprite>();
				if(sp != null)
				{
					sp.SetSprite("Price");
				}
				priceObject.transform.SetParent(sprite.transform);
				priceObject.transform.localPosition = new Vector3(0, 0, -0.5f);
				price = priceObject;
			}
		}

		if(name.IndexOf("Scroll") >= 0 || name == LevelObject.Item_AngryRock)
		{
			is_flying = true;
			// A random phase of up to 2 seconds keeps items from bobbing in step with each other.
			flying_timer = Random.value * 2;
			flying_base_pos = sprite.transform.localPosition;
		}
	}

	protected override void UpdateLevelObject()
	{
		base.UpdateLevelObject();

		if(is_flying)
		{
			flying_timer += Time.deltaTime;
			// Bobs 7 units up and down around the starting local position, one cycle every 2π
			// seconds.
			sprite.transform.localPosition = flying_base_pos + (Vector3.up * Mathf.Sin(flying_timer) * 7f);
		}
	}

	public override void Action()
	{
		// The angry rock reacts without the action press; other items need the action key on their
		// cell.
		if(Hero.Instance.CheckActionPos(X, Y) || name == LevelObject.Item_AngryRock)
		{
			base.Action();
			if(price != null)
			{
				// With no gold, a priced item shows a hint and the purchase below does not happen.
				if(Hud.Gold < 1)
				{
					ShowNeedHover("Gold");
				}
			}
			if(name == LevelObject.Item_Gold)
			{
				PickUp();
			}
			else
			{
				// A full inventory blocks everything except jewels; gold was already handled
				// above.
				if((Hud.Items.Count >= 3) && (name.IndexOf("jewel") < 0))
				{
					return;
				}
				Hero h = Hero.Instance;
				if(h != null)
				{
					// A web on the cell blocks the pickup entirely.
					if(!FindWeb())
					{
						if(price != null)
						{
							if(Hud.Gold >= 1)
							{
								Hud.Instance.ChangeGold(-1);
								Level.PlaySound("buy");
								PickUp();
							}
						}
						else
						{
							PickUp();
						}
					}
				}
			}
		}
	}

	public bool FindWeb()
	{
		List<LevelObject> webList = Level.Instance.GetLevelObjects(X, Y, "Web");
		if(webList.Count > 0)
		{
			return true;
		}
		return false;
	}

	protected virtual void PickUp()
	{
		Vector3 pos = transform.position;
		pos.y += 50;
		pos.z = Layers.Level_Effects;
		string nameItem = name;

		// Any name containing jewel becomes Jewel, which matches no case and falls to the default
		// branch.
		if(name.IndexOf("jewel") >= 0)
			nameItem = "Jewel";

		switch(nameItem)
		{
			case "Gold":
				FlyUp("Gold", pos);
				Hud.Instance.ChangeGold(1);
				break;
			case "Diamond":
				FlyUp("Diamond", pos);
				Saver.Instance.vars.diamonds += 1;
				Level.PlaySound("UseItem");
				break;
			case "Star":
				FlyUp("Star", pos);
				Saver.Instance.vars.AddExp(10);
				Level.Instance.AddExp(10);
				Level.PlaySound("UseItem");
				break;
			case "ExtraLife":
				FlyUp("Life", pos);
				Level.PlaySound("UseItem");
				Hud.MaxLife += 1;
				Hud.Life += 1;
				Hud.Instance.Draw();
				break;
			default:
				// With a full inventory nothing is added, yet the object is still removed below.
				if(Hud.Items.Count < 3)
				{
					Level.PlaySound("PickUp2");
					Hud.Instance.AddItem(name);
					FlyUp(name, pos);
				}
				break;
		}
		Level.Instance.DeleteLevelObject(this);
		Object.Destroy(this.gameObject);
	}

	protected void FlyUp(string sprite_name, Vector3 pos)
	{
		GameObject fxFly = Level.Instance.CreateGameObject("FxPickUpItem", pos);
		FxPickUpItem fxFlyItem = null;
		if(fxFly != null)
		{
			fxFlyItem = fxFly.GetComponent<FxPickUpItem>();
		}

		if(fxFlyItem != null)
		{
			fxFlyItem.sprite.SetSprite(sprite_name);
		}
		// The object remains until the end of the frame after Destroy, so renaming it keeps exact
		// name checks made in the same frame from matching it.
		name += " Deleted";
	}

	/// <summary>
	/// Depth is 6 below the object layer when a monster shares the cell and 6 above when the hero
	/// does; with both, the offsets cancel.
	/// </summary>
	public override float GetPositionZ()
	{
		LevelObject monster = null;
		bool is_hero = false;
		List<LevelObject> level_objs = Level.Instance.GetLevelObjects(X, Y);
		foreach(LevelObject obj in level_objs)
		{
			if(obj.is_monster)
			{
				monster = obj;
			}
			if(obj.name == "Hero")
			{
				is_hero = true;
			}
		}
		float pos_z = Layers.Level_Objects;
		if(monster != null)
		{
			pos_z -= 6;
		}
		if(is_hero)
		{
			pos_z += 6;
		}
		return pos_z;
	}

	public override float GetResistance()
	{
		// The angry rock resists with 50 while the inventory has room; otherwise the base value
		// applies.
		if(name == LevelObject.Item_AngryRock && Hud.Items.Count < 3)
		{
			return 50;
		}
		return base.GetResistance();
	}
}
