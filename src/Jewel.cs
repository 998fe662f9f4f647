/*
 * A jewel pickup: on init it takes a random name from Info's jewel list unless Set already chose
 * one, and picking it up adds one to the saved bag count for that name instead of using an
 * inventory slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Jewel : Item
{
	private string id = string.Empty;

	public override void Init()
	{
		base.Init();
		if(id == string.Empty)
		{
			SetRandom();
		}
	}

	public void Set(string jewel_name)
	{
		id = jewel_name;
		name = id;
		sprite.SetSprite(id);
	}

	public void SetRandom()
	{
		Variables vars = Saver.Instance.vars;
		List<string> jewel_names = Info.GetJewelsNames();
		Set(jewel_names[Random.Range(0, jewel_names.Count)]);
	}

	protected override void PickUp()
	{
		Saver.Instance.vars.ChangeBagItem(id, 1);
		Level.PlaySound("UseItem");
		Vector3 pos = transform.position;
		pos.y += 50;
		pos.z = Layers.Level_Effects;
		FlyUp(id, pos);
		Level.Instance.DeleteLevelObject(this);
		Object.Destroy(this.gameObject);
	}
}
