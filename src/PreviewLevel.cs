/*
 * Builds a static preview of one stored level. Create clears the previous preview, looks the level
 * up by index in StorageLevels, spawns a prefab for each of its objects and swaps the field and
 * wall sprites to match the level pack. MapToWorld turns grid cells into local positions. Every
 * spawned object is parented under dungeon_objects and tracked in preview_objects, the list that
 * DeleteAllObjects empties and SortLevelObjects reorders. The sort then gives each object a depth
 * equal to its rank by height, so lower objects get a smaller z.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreviewLevel : ButtonListener
{
	#region Переменные

	[SerializeField]
	private GameObject[] prefabs;

	[SerializeField]
	private GameObject dungeon_objects;

	[SerializeField]
	private Transform[] floor_poses;

	[SerializeField]
	private tk2dSprite field;

	[SerializeField]
	private tk2dSprite walls;

    public int level_num;

	private InfoLevel info_level;

	private List<GameObject> preview_objects = new List<GameObject>();

	#endregion

	#region Старт и обновление

	void Awake()
	{

	}

	void Start()
	{
	}

	private void SetFieldAndWalls(int level_pack)
	{
		// Packs other than 2, 3 and 4 keep whatever sprites the field and walls already show.
		if (level_pack == 2)
		{
			field.SetSprite("field_2");
			walls.SetSprite("walls_2");
		}
		else if (level_pack == 3)
		{
			field.SetSprite("field_3");
			walls.SetSprite("walls_3");
		}
		else if (level_pack == 4)
		{
			field.SetSprite("field_4");
			walls.SetSprite("walls_4");
		}
	}
	#endregion

	#region Занятые клетки и обьекты для зацепа

	private void Clear()
	{
		if (Hero.Instance)
		{
			Destroy(Hero.Instance.gameObject);
		}
		DeleteAllObjects();
	}

	public void Create(int _level_num)
	{
		Clear();

		level_num = _level_num;

		Variables vars = Saver.Instance.vars;

		// An index outside the stored list skips building, so the preview stays empty after Clear.
		if (level_num >= 0 && level_num < StorageLevels.Instance.levels.Count)
		{
			info_level = StorageLevels.Instance.levels[level_num];
			CreateLevel(info_level);
			SetFieldAndWalls(info_level.level_pack);
		}

		SortLevelObjects();

	}





	public void Play()
	{
		
	}

	private void DeleteAllObjects()
	{
		for (int i = 0; i < preview_objects.Count; i++)
		{
			Destroy(preview_objects[i].gameObject);
		}
		preview_objects.Clear();
	}

	public GameObject CreateLevelObject(string obj_name, int x, int y)
	{
		return CreateLevelObject(obj_name, x, y, Layers.Level_Objects);
    }

	public GameObject CreateLevelObject(string obj_name, int x, int y, float z)
	{
		// The z from MapToWorld is replaced here, so the layer value passed in becomes the depth.
		Vector3 pos = MapToWorld(x, y);
		pos.z = z;
		GameObject obj = CreateGameObject(obj_name, pos);
		if (obj != null)
		{
			obj.transform.SetParent(dungeon_objects.transform);
			obj.transform.localScale = Vector3.one;
			// The map point is shifted by a fixed offset and then scaled by 1.18 in local space;
			// for example a map point (10, 20) becomes (216, 234) and then lands at (254.88,
			// 276.12).
			pos.x +=  206;
			pos.y +=  214;
			obj.transform.localPosition = pos * 1.18f;
			preview_objects.Add(obj);
			return obj;
		}
		return null;
	}

	public void CreateLevel(InfoLevel info_level)
	{
		foreach (InfoObject io in info_level.objects)
		{
			string obj_name = io.object_name;
			int x = io.object_position_x;
			int y = io.object_position_y;
			CreateLevelObject(obj_name, x, y);
		}
	}

	public void SortLevelObjects()
	{
		int min_i = 0;
		// Selection sort by world y, ascending; n objects take about n²/2 comparisons.
		for (int i = 0; i < preview_objects.Count - 1; i++)
		{
			min_i = i;
			for (int j = i + 1; j < preview_objects.Count; j++)
			{
				if (preview_objects[j].transform.position.y < preview_objects[min_i].transform.position.y)
				{
					min_i = j;
				}
			}
			if (min_i != i)
			{
				GameObject tmp = preview_objects[i];
				preview_objects[i] = preview_objects[min_i];
				preview_objects[min_i] = tmp;
			}
		}

		for (int i = 0; i < preview_objects.Count; i++)
		{
			Vector3 pos = preview_objects[i].transform.position;
			// Rank replaces depth: the lowest object gets z 0, the next z 1, and so on.
			pos.z = i;
			preview_objects[i].transform.position = pos;
		}
	}

	public Vector3 MapToWorld(float i, float j)
	{
		// Cell size is a sixth of the x distance from the first floor marker to the second. With
		// the first marker at (0, 0) and the second at x -60, the cell size is 10, so cell (2, 3)
		// maps to (20, 30).
		float cell_size = (floor_poses[0].localPosition.x - floor_poses[1].localPosition.x) / 6f;
		float x = floor_poses[0].localPosition.x + i * cell_size;
		float y = floor_poses[0].localPosition.y + j * cell_size;
		return new Vector3(x, y);
	}

	public GameObject CreateGameObject(string obj_name, Vector3 pos)
	{
		// The first prefab whose name matches wins; with no match the method returns null, and
		// CreateLevelObject passes that on without tracking anything.
		for (int i = 0; i < prefabs.Length; i++)
		{
			if (prefabs[i].name == obj_name)
			{
				GameObject obj = Instantiate(prefabs[i], pos, Quaternion.identity) as GameObject;
				obj.name = obj_name;
				return obj;
			}
		}
		return null;
	}

	public bool InLevel(int x, int y)
	{
		// Bounds come from Level.Instance, not from the previewed level.
		if (x < 0 || x >= Level.Instance.width || y < 0 || y >= Level.Instance.height)
		{
			return false;
		}
		return true;
	}


	#endregion
}
