// The host's builder of the rogue prototype scene `Rogue` (RogueLevel): the level with its panels
// and the prefabs it asks for by name.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void AddRogue()
	{
		Host.scenes["Rogue"] = Rogue;
	}

	static void Rogue()
	{
		Build.Make<Camera>("MainCamera").tag = "MainCamera";
		RogueLevel level = Build.Make<RogueLevel>("RogueLevel");
		// 8 x 6 cells hold the hero, walls and skeletons that RogueLevel.Create places.
		level.width = 8;
		level.height = 6;

		GameObject floor = Host.Prefab("RogueFloor");
		SpriteRenderer renderer = floor.AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = "rogue_floor" };
		floor.AddComponent<RogueFloor>().sprite = renderer;
		Build.Set(level, "prefabs", new[] { floor, Unit<rHero>("Hero"), Unit<rLevelObject>("Wall"), Unit<rMonster>("Skeleton") });
	}

	static GameObject Unit<T>(string name) where T : rLevelObject
	{
		GameObject go = Host.Prefab(name);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite("rogue_" + name.ToLower());
		T unit = go.AddComponent<T>();
		unit.sprite = sprite;
		unit.is_block = name == "Wall";
		return go;
	}
}
