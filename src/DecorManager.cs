/*
 * Builds a room's decor from a 14-column by 9-row text map. Start measures the grid step from
 * three anchor transforms, darkens the floor sprite and calls CreateWalls. GetMap picks one of
 * several layouts from the current level number. CreateWalls turns each map character into a
 * prefab name and hands it to Create. Create finds the prefab by name, places it on the grid,
 * scales and darkens it, and records it in decors so that Clear can destroy it. Pressing G
 * rebuilds the decor from the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecorManager : MonoBehaviour {

	/// <summary>
	/// Anchors: poses[0] is the grid origin, poses[1] sets the horizontal cell step and poses[2]
	/// sets the vertical step, so at least three are needed.
	/// </summary>
	[SerializeField] private Transform[] poses;
	[SerializeField] private GameObject[] prefabs;
	[SerializeField] private tk2dBaseSprite spr_floor;

	/// <summary>
	/// Value written into the red, green and blue of the floor and of each decor sprite; alpha is
	/// left unchanged.
	/// </summary>
	[SerializeField]
	private float darkness = 0.2f;

	private Vector3 size = Vector3.one;

	List<GameObject> decors = new List<GameObject>();

	private void Start () {
		float width = poses[1].position.x - poses[0].position.x;
		float height = poses[2].position.y - poses[0].position.y;
		size = new Vector3(width, height);

		Color color = spr_floor.color;
		color.r = darkness;
		color.g = darkness;
		color.b = darkness;
		spr_floor.color = color;

		CreateWalls();
	}

	private void Clear() {
		foreach(GameObject decor in decors) {
			Destroy(decor);
		}
	}

	private void CreateWalls() {
		MazeGen maze = new MazeGen();
		maze.w = 14;
		maze.h = 9;

		Array2d<bool> cells = new Array2d<bool>(14, 9);

		for(int i=0; i<=14; i++) {
			for(int j=0; j<=9; j++) {
				int i_curr = i - 4;
				int j_curr = j - 1;
				if(cells.Get(i, j)) {
					Create("Wall", i_curr, j_curr);
				}
			}
		}

		List<string> map = GetMap();

		// Map indices are shifted by (-4, -1), so the top-left character lands at grid cell (-4,
		// -1).
		for(int j=0; j<map.Count; j++) {
			string str = map[j];
			for(int i=0; i<str.Length; i++) {
				string sym = str.Substring(i, 1);
				int i_curr = i - 4;
				int j_curr = j - 1;
				// '#' and '0' both make walls. '.', spaces and any character not listed create
				// nothing.
				switch(sym) {
				case "#":	Create("Wall", i_curr, j_curr);			break;
				case "0":	Create("Wall", i_curr, j_curr);			break;
				case "/":	Create("Door", i_curr, j_curr);			break;
				case ",":	Create("Stings", i_curr, j_curr);		break;
				case "*":	Create("Web", i_curr, j_curr);			break;
				case ">":	Create("Ladder", i_curr, j_curr);		break;
				case "v":	Create("DecorTorch", i_curr, j_curr);	break;
				}
			}
		}

		// On mobile the whole container shrinks by 1/1.18. This cancels the 1.18 scale Create
		// gives each decor, so the net scale is 1.
		if(GlobalGame.is_mobile) {
			transform.localScale = Vector3.one * 1f/1.18f;
		}
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.G)) {
			Clear();
			CreateWalls();
		} 
	}

	/// <summary>
	/// Worked example: map row 0, column 5 arrives as i=1, j=-1. It is placed at origin.x + size.x,
	/// origin.y - size.y - 1, with z forced to 1100. Rows with larger j get smaller z, and z = -j.
	/// </summary>
	private void Create(string obj_name, int i, int j) {
		float x = poses[0].position.x + size.x * i;
		float y = poses[0].position.y + size.y * j - 1f;
		float z = -j;
		if(j==-1) {
			z = 1100f;
		}
		Vector3 pos = new Vector3(x, y, z);

		GameObject prefab = GetPrefab(obj_name);
		// A name with no matching prefab is skipped silently.
		if(prefab==null) {
			return;
		}

		GameObject new_go = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		if(new_go) {
			new_go.transform.SetParent(transform);
			// The computed position is applied again as a local position after parenting, so the
			// offsets are relative to this container.
			new_go.transform.localPosition = pos;
			new_go.transform.localScale = Vector3.one * 1.18f;

			// Only a child named "sprite" is darkened; decor without one keeps its prefab colours.
			Transform child = new_go.transform.FindChild("sprite");
			tk2dSprite child_sprite = null;
			if(child) {
				child_sprite = child.GetComponent<tk2dSprite>();
				Color color = child_sprite.color;
				color.r = darkness;
				color.g = darkness;
				color.b = darkness;
				child_sprite.color = color;
			}

			decors.Add(new_go);
		}
	}

	/// <summary>
	/// Compares each prefab's object name with the requested name and returns the first match, or
	/// null when there is none.
	/// </summary>
	private GameObject GetPrefab(string pref_name) {
		for(int i=0; i<prefabs.Length; i++) {
			if(prefabs[i].name==pref_name) {
				return prefabs[i];
			}
		}
		return null;
	}

	private List<string> GetMap() {
		List<string> map = new List<string>();

		// Negative level numbers are clamped to 0.
		int level = Mathf.Max(Level.Instance.current_level_num, 0);
		// 154 mod 6 is 4, so the result depends on (level*4) mod 6. Level 0 gives map 1, level 1
		// gives 5, level 2 gives 3, level 3 gives 1 again, and so on.
		int map_number = (level*154)%6 + 1;

		if(GlobalGame.is_test) {
			map_number = 1;
		}

		if(map_number==-1) {
			map.Add("000....0.0...0");
			map.Add("....00.0.000.0");
			map.Add("0.000....0....");
			map.Add("000.0.0000.000");
			map.Add("0...0.0.....0.");
			map.Add("0.000.0.000.00");
			map.Add("0...0...0.....");
			map.Add("..0.000.0.0000");
			map.Add("000..0..0....0");
		} else if(map_number==-1) {
			map.Add("..#.###..#.###");
			map.Add(".##.#...##...#");
			map.Add("......#....#.#");
			map.Add(".#.##.###.##..");
			map.Add("##.#...#...##.");
			map.Add(".....#...#....");
			map.Add(".##.##.###.###");
			map.Add("..#.#..#.#...#");
			map.Add("#.#...##.###..");
		} else if(map_number==-1) {
			map.Add("##############");
			map.Add("####......####");
			map.Add("####......####");
			map.Add("####......####");
			map.Add("####......####");
			map.Add("####......####");
			map.Add("####......####");
			map.Add("##############");
			map.Add("##############");
		} else if(map_number==0) {
			map.Add(".#.########.#.");
			map.Add("####......####");
			map.Add(".#.#......#.#.");
			map.Add("####......####");
			map.Add(".#.#......#.#.");
			map.Add("####......####");
			map.Add(".#.#......#.#.");
			map.Add("##############");
			map.Add(".#.########.#.");
		} else if(map_number==1) {
			map.Add("###########/##");
			map.Add("..##......#...");
			map.Add("#,.#......#,##");
			map.Add("##/#......#.#.");
			map.Add("#..#......#..#");
			map.Add(".,##......##/#");
			map.Add("#.##......##..");
			map.Add("#..########.##");
			map.Add("##/########.#.");
		} else if(map_number==2) {
			map.Add("...########..#");
			map.Add("####......##/#");
			map.Add("...#......#...");
			map.Add("#/##......#.##");
			map.Add("#..#......#...");
			map.Add("####......##/#");
			map.Add("...#......#..#");
			map.Add("##.########.##");
			map.Add("##.########.##");
		} else if(map_number==3) {
			map.Add(".#.########.#.");
			map.Add("...#......#...");
			map.Add("####......####");
			map.Add("...#......#...");
			map.Add(".#.#......#.#.");
			map.Add("...#......#...");
			map.Add(".#.#......#.#.");
			map.Add("##############");
			map.Add(".#.#.####.#.#.");
		} else if(map_number==4) {
			map.Add(".,.########.,.");
			map.Add("####......####");
			map.Add(".,.#......#.,.");
			map.Add("##,#......#,##");
			map.Add("##,#......#,##");
			map.Add(".,.#......#.,.");
			map.Add("####......####");
			map.Add(".,.########.,.");
			map.Add("##,.######.,##");
		} else if(map_number==5) {
			map.Add("...########...");
			map.Add("#/##......##/#");
			map.Add("/..#......#../");
			map.Add("##/#......#/##");
			map.Add("/..#......#../");
			map.Add("#/##......##/#");
			map.Add("#..#......#..#");
			map.Add("##/########/##");
			map.Add("#../.####./..#");
		} else if(map_number==6) {
			map.Add(".#.########.#.");
			map.Add("#.##......##.#");
			map.Add(".#.#......#.#.");
			map.Add("#.##......##.#");
			map.Add(".#.#......#.#.");
			map.Add("#.##......##.#");
			map.Add(".#.#......#.#.");
			map.Add("#.##########.#");
			map.Add(".#.#.####.#.#");
		} else if(map_number==7) {
			map.Add(".#.v######v.#.");
			map.Add(".#.#......#.#.");
			map.Add("...#......#...");
			map.Add(".#.#......#.#.");
			map.Add("...#......#...");
			map.Add(".#.#......#.#.");
			map.Add("...#......#...");
			map.Add(".# v######v.#.");
			map.Add(".#.#.####.#.#.");
		}

		return map;
	}

}
