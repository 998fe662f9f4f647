/*
 * Builds InfoLevel descriptions, which are lists of object names at grid cells, either from a
 * fixed test layout or by random placement. Each generator replaces the shared info_level field
 * before AddInfoObject appends to it, so AddInfoObject depends on a generator having run first.
 * GetRandomLevel marks a private int grid (0 free, 2 wall, 1 next to a wall) and emits a Wall for
 * each cell still holding 2. GetRandomLevel2 draws cells from the level's free-place list and
 * removes each one it uses, so no two placed objects share a cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenerationLevel {

	private InfoLevel info_level = null;
	private Array2d<int> map;
	List<Vector2> free_places = new List<Vector2>();

	public InfoLevel GetTestLevel () {

		info_level = new InfoLevel();

		AddInfoObject("Hero",0,0);
		AddInfoObject("Ladder",1,0);
		AddInfoObject("PotionLife",2,0);
		AddInfoObject("Bat",4,0);

		AddInfoObject("BigSlime",0,1);
		AddInfoObject("SmallSlime",1,1);
		AddInfoObject("Torchlight",5,1);
		
		AddInfoObject("Door",3,2);
		
		AddInfoObject("Gold",1,3);
		AddInfoObject("Sentry",2,3);
		AddInfoObject("Wall",3,0);
		AddInfoObject("Wall",3,1);
		AddInfoObject("Wall",3,3);
		AddInfoObject("Wall",3,4);


		AddInfoObject("BrokenWall",0,3);
		
		AddInfoObject("Snake",3,5);
		AddInfoObject("AngryTree",1,4);

		AddInfoObject("Key",1,2);
		AddInfoObject("Skeleton",4,3);

		AddInfoObject("ScrollMeteorit",5,0);

		AddInfoObject("Hammer",5,2);
		AddInfoObject("Trader",5,3);

		return info_level;
	}

	/// <summary>
	/// Sets (x,y) to 2 and, on a coin flip, either its four diagonal or its four orthogonal
	/// neighbours to 1, which removes them from the 0 cells that later wall picks choose from.
	/// </summary>
	private void SetWall (int x,int y) {
		map.Set(x,y,2);
		if(Random.value<0.5f){
			map.Set(x-1,y-1,1);
			map.Set(x+1,y+1,1);
			map.Set(x-1,y+1,1);
			map.Set(x+1,y-1,1);
		}else{
			map.Set(x,y-1,1);
			map.Set(x,y+1,1);
			map.Set(x-1,y,1);
			map.Set(x+1,y,1);
		}
	}

	/// <summary>
	/// Collects every cell equal to place_type and returns one chosen uniformly; with no match it
	/// returns (-1,-1).
	/// </summary>
	private Vector2 GetRandomFreePlace (int place_type) {

		List<Vector2> matching_places = new List<Vector2>();

		for(int i=0;i<map.width;i++){
			for(int k=0;k<map.height;k++){
				if(map.Get(i,k)==place_type){
					matching_places.Add(new Vector2(i,k));
				}
			}
		}

		if(matching_places.Count>0){
			return matching_places[Random.Range(0,matching_places.Count)];
		}else{
			return Vector2.one*-1;
		}

	}

	public InfoLevel GetRandomLevel () {
		
		info_level = new InfoLevel();

		int w = Level.Instance.width;
		int h = Level.Instance.height;

		map = new Array2d<int>(w,h);

		for(int i=0;i<map.width;i++){
			for(int k=0;k<map.height;k++){
				map.Set(i,k,0);
			}
		}

		//WALL
		int walls_count = 20;
		// Makes 20 attempts, so fewer walls appear once no free cell remains.
		for(int i=0;i<walls_count;i++){

			Vector2 v = GetRandomFreePlace(0);
			// The v.x>0 test skips the (-1,-1) no-match result, and it also skips any cell in
			// column 0.
			if(v.x>0)SetWall((int)v.x,(int)v.y);
		}

		for(int i=0;i< map.width;i++){
			for (int k=0;k< map.height;k++){
				if(map.Get(i,k)==2){
					info_level.objects.Add(new InfoObject("Wall",i,k));
				}
			}
		}

		return info_level;

	}

	public InfoLevel GetRandomLevel2 () {
		
		info_level = new InfoLevel();

		Level level = Level.Instance;

		// PutDownLevelObject removes entries from this list as it places objects.
		free_places = level.GetFreePlaces();

		//HERO
		PutDownLevelObject("Hero");

		//WALLS

		int walls_count = Random.Range(5,10);
		// Random.Range with ints excludes its upper bound, so this places 5 to 9 walls, and the
		// later loops place 4 or 5 objects each.
		for(int i=0;i< walls_count;i++){

			PutDownLevelObject("Wall");

		}

		//MONSTERS


		int monsters = Random.Range(4,6);
		for(int i=0;i< monsters;i++){
			List<string> monster_names = new List<string>();
			monster_names.Add("SmallSlime");
			monster_names.Add("BigSlime");
			monster_names.Add("Spider");
			monster_names.Add("Skeleton");
			monster_names.Add("Bat");
			monster_names.Add("Snake");
			monster_names.Add("AngryTree");
			
			PutDownLevelObject(monster_names[Random.Range(0,monster_names.Count)]);
		}

		//OTHER OBJECTS

		int others = Random.Range(4,6);
		for(int i=0;i< others;i++){
			List<string> other_names = new List<string>();
			other_names.Add("Gold");
			other_names.Add("PotionLife");
			other_names.Add("ScrollMeteorit");
			
			PutDownLevelObject(other_names[Random.Range(0,other_names.Count)]);
		}

		return info_level;
		
	}

	/// <summary>
	/// Picks a random remaining free cell and removes it, so cells are never reused; returns false
	/// and places nothing once the list is empty.
	/// </summary>
	bool PutDownLevelObject (string obj_name) {

		if(free_places.Count<=0)return false;

		int id = Random.Range(0,free_places.Count);
		AddInfoObject(obj_name,(int)free_places[id].x,(int)free_places[id].y);
		free_places.RemoveAt(id);
		return true;

	}

	public InfoLevel GetRandomLevel3 () {

		info_level = new InfoLevel();

		return info_level;
	}

	private InfoObject AddInfoObject (string obj_name,int x,int y) {
		InfoObject info_object = new InfoObject(obj_name,x,y);
		info_level.objects.Add(info_object);
		return info_object;
	}
}
