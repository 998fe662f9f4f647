/*
 * Builds and runs the tile grid. It lays out one floor tile per cell, places the hero, the walls
 * and the skeletons, and keeps every placed object in one list. Floor clicks arrive through
 * MouseDownFloor and go to the hero. Step gives every object one turn, and it runs when Space is
 * pressed or when the hero moves. Units ask GetDirection for their next cell. Each frame the list
 * is re-sorted by height to set depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class RogueLevel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so tiles and units created during Start can reach the level through it.
    /// </summary>
    public static RogueLevel instance = null;

    [SerializeField]
    private GameObject pref_floor;
    [SerializeField]
    private GameObject floors_panel;
    [SerializeField]
    private GameObject objects_panel;
    [SerializeField]
    private GameObject[] prefabs;

    [HideInInspector]
    public rHero rhero;

    /// <summary>
    /// Holds every object added through AddLevelObject. Turns, cell lookups and the pathfinding
    /// grid all read from this list.
    /// </summary>
    private List<rLevelObject> level_objects = new List<rLevelObject>();

    [HideInInspector]
    public PathfindingCell pathfinder;

    public int width;
    public int height;

    private void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        CreateFloors();
        Create();
        // Built last, so GetDirection can't be used until Start has finished.
        pathfinder = new PathfindingCell(width, height);
	}

    private void CreateFloors()
    {
        for (int i = 0; i < width; ++i)
        {
            for (int j = 0; j < height; ++j)
            {
                Vector3 pos = MapToScreen(i, j);
                GameObject go = Instantiate(GetPrefab("RogueFloor"), pos, Quaternion.identity) as GameObject;
                RogueFloor rf = null;
                if (go)
                {
                    rf = go.GetComponent<RogueFloor>();
                }
                if (rf)
                {
                    rf.x = i;
                    rf.y = j;
                    Color col = rf.sprite.color;
                    // Cells where i+j is even get alpha 0.9 and the others get 1, which makes a
                    // checkerboard. For example, (0,0) gets 0.9 and (1,0) gets 1.
                    col.a = (i + j) % 2 == 0 ? 0.9f : 1f;
                    rf.sprite.color = col;

                    rf.transform.SetParent(floors_panel.transform);
                    rf.transform.localPosition = pos;
                }
            }
        }
    }

    private void Create()
    {
        rhero = AddLevelObject("Hero", "", 4, 3).GetComponent<rHero>();

        AddLevelObject("Wall", "", 1, 1);
        AddLevelObject("Wall", "", 2, 1);
        AddLevelObject("Wall", "", 2, 3);
        AddLevelObject("Skeleton", "", 2, 4);
        AddLevelObject("Skeleton", "", 1, 5);
    }

    /// <summary>
    /// Returns null when the new instance has no rLevelObject component. Only objects that have one
    /// join the list.
    /// </summary>
    public rLevelObject AddLevelObject(string _name, string _type, int _x, int _y)
    {
        Vector3 pos = MapToScreen(_x, _y);
        GameObject go = Instantiate(GetPrefab(_name), pos, Quaternion.identity) as GameObject;
        rLevelObject lo = null;
        if (go)
        {
            lo = go.GetComponent<rLevelObject>();
        }
        if (lo)
        {
            lo.name = _name;
            lo.type = _type;
            lo.x = _x;
            lo.y = _y;
            lo.transform.SetParent(objects_panel.transform);
            lo.transform.localPosition = pos;
            level_objects.Add(lo);

            return lo;
        }

        return null;
    }

    public void DeleteLevelObject(rLevelObject lo)
    {
        level_objects.Remove(lo);
        Destroy(lo.gameObject);
    }

    public void MouseDownFloor(int x, int y)
    {
        rhero.MouseDown(x, y);
    }

    /// <summary>
    /// Centres the grid on the panel origin at 100 units per cell, with j growing downward. With
    /// width 8, i = 0 gives x = (0 - 4 + 0.5) * 100 = -350.
    /// </summary>
    public Vector3 MapToScreen(int i, int j)
    {
        float x = (i - width / 2f + 0.5f) * 100;
        float y = -(j - height / 2f + 0.5f) * 100;

        return new Vector3(x, y);
    }

	// Update is called once per frame
	void Update ()
    {
        SortLevelObjects();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Step();
        }

    }

    public void Step()
    {
        foreach (rLevelObject item in level_objects)
        {
            item.Step();
        }
    }

    /// <summary>
    /// Linear search by prefab name. Returns the first match, or null.
    /// </summary>
    public GameObject GetPrefab(string _name)
    {
        foreach (GameObject go in prefabs)
        {
            if (go.name == _name)
            {
                return go;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a fresh width-by-height grid that holds each object's GetResistance value at its
    /// cell, then lets the pathfinder choose a step from (x1,y1) toward (x2,y2). When two objects
    /// share a cell, the later one in the list overwrites the earlier.
    /// </summary>
    public Vector2 GetDirection(int x1, int y1, int x2, int y2)
    {
        Array2d<int> resist_map = new Array2d<int>(width, height);
        foreach (rLevelObject lo in level_objects)
        {
            resist_map.Set(lo.x, lo.y, lo.GetResistance());
        }

        return pathfinder.GetDirection(resist_map, x1, y1, x2, y2);
    }

    /// <summary>
    /// Selection sort by world y in ascending order, then z becomes GetPositionZ() plus the list
    /// index, so objects lower on screen get a smaller z. For example, two objects at y = -50 and y
    /// = 100 with base z 0 get z 0 and 1.
    /// </summary>
    public void SortLevelObjects()
    {
        int min_i = 0;
        for (int i = 0; i < level_objects.Count - 1; i++)
        {
            min_i = i;
            for (int j = i + 1; j < level_objects.Count; j++)
            {
                if (level_objects[j].transform.position.y < level_objects[min_i].transform.position.y)
                {
                    min_i = j;
                }
            }
            if (min_i != i)
            {
                rLevelObject tmp = level_objects[i];
                level_objects[i] = level_objects[min_i];
                level_objects[min_i] = tmp;
            }
        }
        for (int j = 0; j < level_objects.Count; j++)
        {
            Vector3 position = level_objects[j].transform.position;
            position.z = level_objects[j].GetPositionZ() + j;
            level_objects[j].transform.position = position;
        }
    }

    /// <summary>
    /// Returns a new list, which is empty when nothing stands on the cell.
    /// </summary>
    public List<rLevelObject> GetLevelObjects(int x, int y)
    {
        List<rLevelObject> ret = new List<rLevelObject>();

        foreach (rLevelObject item in level_objects)
        {
            if (item.x == x && item.y == y)
            {
                ret.Add(item);
            }
        }

        return ret;
    }
}
