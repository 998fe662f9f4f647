/*
 * Spider web tile. With a Torchlight it burns away, and the torch is not used up. Otherwise, if
 * the hero carries items and none lies on this cell, the first carried item is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class Web : LevelObject 
{
	public override void Action ()
	{
		base.Action ();
		if (Hud.Instance.FindItem(Item_Torchlight))
		{
			SoundManager.Instance.PlaySound("flame");
			Vector3 pos = this.transform.position;
			pos.z = Layers.Level_Effects;
			Level.Instance.CreateGameObject("FxFlame", pos);
			
			DeleteWithEffect();
		}
		else if (Hud.Items.Count > 0 && !FindAnyItem())
		{
			// Always the first inventory entry.
			Hud.Instance.DropItem(Hud.Items[0]);
		}
	}
	
	public bool FindAnyItem ()
	{
		List<LevelObject> list = Level.Instance.GetLevelObjects (X, Y);
		foreach (LevelObject lo in list)
		{
			Item item = lo.gameObject.GetComponent<Item>();
			if (item)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Resistance is 100 only in the case where Action would drop an item, and 0 otherwise.
	/// </summary>
	public override float GetResistance ()
	{
		if (FindAnyItem() || Hud.Instance.FindItem(Item_Torchlight))
		{
			return 0;
		}
		if (Hud.Items.Count > 0)
		{
			return 100;
		}
		return 0;
	}
	
	/// <summary>
	/// Unlike the torch path in Action, this leaves cinder and deletes at once, with no fade.
	/// </summary>
	public override void Burn ()
	{
		base.Burn ();
		Level.PlaySound("flame");
		LevelObject cinder = Level.Instance.CreateLevelObject("Cinder", X, Y, Layers.Level_OnFloor);
		cinder.Init();
		Vector3 pos = this.transform.position;
		pos.z = Layers.Level_Effects;
		Level.Instance.CreateGameObject("FxFlame", pos);

		Delete();
	}
}
