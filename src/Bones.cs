/*
 * On init, shows one of three decor sprites, picked at random with equal chance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bones : LevelObject
{
	public override void Init()
	{
		base.Init();
		List<string> names = new List<string> { "map_decor_1", "map_decor_2", "map_decor_3" };
		string name = names[Random.Range(0, names.Count)];
		sprite.SetSprite(name);
	}
}
