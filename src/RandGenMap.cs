/*
 * Builds random dungeon layouts on a width × height grid of ints and returns them as an InfoLevel
 * list of named objects with cell positions. A cell holds 0 when free, 1 when taken by an object
 * or kept clear beside a new wall, and 99 for a wall. Each public Get…Level method resets the
 * grid, places objects and walls through the shared helpers, and the wall layouts then add a
 * "Wall" object for each 99 cell. Walls are first scattered so none touch, then more are dropped
 * into open 2×2 areas only where the free cells stay connected.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandGenMap {
	private Array2d<int> map;
	private int width, height;
	
	private InfoLevel info_level;
	
	// use as new RandGenMap(w, h).GetEdWallLevel()
	// in constructor will be generated map with current size
	// in other methods will be used current generated map
	public RandGenMap(int w, int h){
		width = w;
		height = h;
		
		InitMap();
	}
	
	// Example how to use this generator for one level "WALL_ONLY"
	public InfoLevel GetEdWallLevel(){
		info_level = new InfoLevel();	
		// InitMap clears the grid the constructor built, so one generator can produce several
		// levels in a row.
		InitMap();
		
		SetWalls(100);
		// Each pass adds at most one wall, so twenty passes break up at most twenty open 2×2
		// areas.
		for(int i = 0; i < 20; i++){
			RemoveRects();
		}

		for(int i = 0; i < map.width; i++){
			for(int j = 0; j < map.height; j++){
				if(GetMap(i, j) == 99){
					info_level.objects.Add(new InfoObject("Wall", i, j));
				}
			}
		}

		return info_level;
	}

	public InfoLevel GetTreasuryLevel(){
		info_level = new InfoLevel();	
		InitMap();

		SetObject ("DecorTorch", 0, 0);
		SetObject ("DecorTorch", 0, height - 1);
		SetObject ("DecorTorch", width - 1, 0);
		SetObject ("DecorTorch", width - 1, height - 1);

		// Covers cells (1,1) to (4,4): each stays empty with 60% chance, otherwise gets a jewel
		// 70% or a diamond 30% of the time, about 28% and 12% overall.
		for(int i = 1; i <= 4; i++){
			for(int j = 1; j <= 4; j++){
				if((Random.value * 100f) < 60f){
					continue;
				}
				if((Random.value * 100f) < 70f){
					SetObject ("Jewel", i, j);
				}else{
					SetObject ("Diamond", i, j);
				}
			}
		}

		SetObject ("Hero");

		// The integer Range excludes its upper bound, giving 5 to 9 bones.
		int bones_count = Random.Range (5, 10);
		for(int i = 0; i < bones_count; i++){
			SetObject ("Bones");
		}

		return info_level;
	}
											 
	public InfoLevel GetRoguelikeLevel(){
		info_level = new InfoLevel();	
		InitMap();
		
		SetAngles(10);
		SetWalls(100);
		for(int i = 0; i < 20; i++){
			RemoveRects();
		}
		
		// Placed after the walls, since SetWalls frees every cell marked before it.
		SetObject(LevelObject.Other_Ladder);
		SetObject(LevelObject.Other_Hero);

		// Zero to two spike objects; the monster and item counts below are 1 or 2, each drawn from
		// its list with repeats allowed.
		int count = Random.Range (0, 3);
		for(int i = 0; i < count; i++){
			SetObject(LevelObject.Other_Stings);
		}

		int monsters_count = Random.Range (1, 3);

		List <string> monsters = new List<string> ();
		
		monsters.Add(LevelObject.Monster_Spider);
		monsters.Add(LevelObject.Monster_BigSlime);
		monsters.Add(LevelObject.Monster_Snake);
		monsters.Add(LevelObject.Monster_AngryTree);
		monsters.Add(LevelObject.Monster_Skeleton);
		monsters.Add(LevelObject.Monster_Bat);

		for(int i = 0; i < monsters_count; i++){
			SetObject(monsters[Random.Range (0, monsters.Count)]);
		}

		if (Random.value < 0.5f) {
			SetObject(LevelObject.Other_SecretWall);
		}

		if (Random.value < 0.5f) {
			SetObject(LevelObject.Other_Web);
		}

		int items_count = Random.Range (1, 3);

		List <string> items = new List<string> ();
		
		items.Add(LevelObject.Item_ScrollMeteorit);
		items.Add(LevelObject.Item_Shield);
		items.Add(LevelObject.Item_ElixirLife);
		items.Add(LevelObject.Item_Gold);
		items.Add(LevelObject.Item_PotionLife);
		items.Add(LevelObject.Item_Torchlight);
		
		for(int i = 0; i < items_count; i++){
			SetObject(items[Random.Range (0, items.Count)]);
		}
		
		for(int i = 0; i < this.map.width; i++){
			for(int j = 0; j < this.map.height; j++){
				if(this.GetMap(i, j) == 99){
					this.info_level.objects.Add(new InfoObject("Wall", i, j));
				}
			}
		}
		
		return this.info_level;
	}

	// Example generation custom level as for prev method
	public InfoLevel GetInfoLevel(){
		info_level = new InfoLevel();	
		InitMap();
																	
		// Each object lands on a random free cell and is skipped once none remain.
		SetObject("Hero");
		SetObject(LevelObject.Item_Key);
		SetObject(LevelObject.Item_ScrollMeteorit);
		SetObject(LevelObject.Item_Shield);
		SetObject(LevelObject.Item_ScrollPush);
		SetObject(LevelObject.Item_ScrollPush);
		SetObject(LevelObject.Item_ScrollPush);
		SetObject(LevelObject.Item_ScrollPush);
		SetObject(LevelObject.Item_AngryRock);
		SetObject(LevelObject.Item_Boots);
		SetObject(LevelObject.Item_ElixirLife);
		SetObject(LevelObject.Item_Gold);
		SetObject(LevelObject.Item_Gold);
		SetObject(LevelObject.Item_Hammer);
		SetObject(LevelObject.Item_PotionLife);
		SetObject(LevelObject.Item_Torchlight);
		SetObject(LevelObject.Monster_Spider);
		SetObject(LevelObject.Monster_BigSlime);
		SetObject(LevelObject.Monster_Snake);
		SetObject(LevelObject.Monster_AngryTree);
		SetObject(LevelObject.Monster_Skeleton);
		SetObject(LevelObject.Monster_Bat);
		SetObject(LevelObject.Other_Price);
		SetObject(LevelObject.Other_Ladder);
		SetObject(LevelObject.Other_Door);
		SetObject(LevelObject.Other_Chest);
		SetObject(LevelObject.Other_Web);
		SetObject(LevelObject.Other_Sentry);
		SetObject(LevelObject.Other_Stings);
		SetObject(LevelObject.Other_Trader);

		return info_level;
	}
												  
	//---------------------
	// UNIVERSAL METHODS
		
	// clear map
	private void InitMap() {
		map = new Array2d<int>(width, height);
		for(int i = 0; i < map.width; i++){
			for(int j = 0; j < map.height; j++){
				map.Set(i, j, 0);
			}
		}
	}

	private void SetAngles(int count) {
		int[,] im = new int[6,6] { 
		   	{1, 0, 1, 2, 0, 2},
		    {0, 1, 0, 0, 2, 0}, 
	     	{1, 0, 0, 0, 0, 2},
		    {3, 0, 0, 0, 0, 4}, 
		    {0, 3, 0, 0, 4, 0}, 
		    {3, 0, 3, 4, 0, 4} 
		};

		// For each value 1 to 4, one table cell holding it is picked at random and walled; table
		// indices are used directly as grid positions, so only the 6×6 block at the origin is
		// touched.
		for(int i = 1; i <= 4; i++) {
			List<Vector2> lst = new List<Vector2>();
			for(int x = 0; x < 6; x++){
				for(int y = 0; y < 6; y++){
					if(im[x, y] == i){
						lst.Add(new Vector2(x, y));
					}
				}
			}
			
			if(lst.Count > 0){
				Vector2 pos = lst[Random.Range (0, lst.Count)];
				SetWall(pos.x, pos.y);
			}
		}
	}

	// generate walls
	private void SetWalls(int count) {
		// SetWall rings each wall with 1s, so later picks never land beside an existing wall; once
		// no free cell is left the loop places fewer than count walls.
		for(int i = 0; i < count; i++){
			Vector2 free = GetRandomFreePlace(0);
			if(free.x > -1){
				SetWall(free.x, free.y);
			}
		}
		
		// remove empty place around walls
		for(int i = 0; i < map.width; i++) {
			for(int j = 0; j < map.height; j++) {
				// Every 1 is reset, not only the rings around walls, so cells marked by an earlier
				// SetObject also count as free afterwards.
				if(this.GetMap(i, j) == 1) {
					map.Set(i, j, 0);
				}
			}
		}
	}

	private void SetWall(float x, float y){
		SetWall((int)x, (int)y);
	}

	private void SetWall(int x, int y) {
		// A cell that is not 0 is left alone, so a wall never replaces an object or another wall.
		if (map.Get (x, y) != 0) {
			return;		
		}

		map.Set (x, y, 99);
		map.Set (x - 1, y - 1, 1);
		map.Set (x + 1, y + 1, 1);
		map.Set (x - 1, y + 1, 1);
		map.Set (x + 1, y - 1, 1);
		map.Set (x, y - 1, 1);
		map.Set (x, y + 1, 1);
		map.Set (x - 1, y, 1);
		map.Set (x + 1, y, 1);
	}
															 
	private void RemoveRects(){
		// Each entry is the top-left corner of a 2×2 block with no wall.
		List<Vector2> list = FindRects();
		if(list.Count <= 0){
			return;
		}
		
		// put a wall into a random cell of a random free rect, so a rect that can take none does
		// not stop the passes
		Vector2 pos = list[Random.Range (0, list.Count)];
		List<Vector2> pos_list = new List<Vector2>();
		pos_list.Add (new Vector2 (pos.x, pos.y));
		pos_list.Add (new Vector2 (pos.x + 1, pos.y));
		pos_list.Add (new Vector2 (pos.x, pos.y + 1));
		pos_list.Add (new Vector2 (pos.x + 1, pos.y + 1));
		
		// Ten random swaps shuffle the four cells; integer Range gives indices 0 to 3.
		for(int i = 0; i < 10; i++){
			int r1 = UnityEngine.Random.Range(0, pos_list.Count);
			int r2 = UnityEngine.Random.Range(0, pos_list.Count);
			Vector2 p = pos_list[r1];
			pos_list[r1] = pos_list[r2];
			pos_list[r2] = p;
		}
		
		// The first shuffled cell that CheckAreas accepts becomes a wall; if none keeps the free
		// space joined, this pass adds nothing.
		for(int i = 0; i < pos_list.Count; i++){
			int x = (int) pos_list[i].x;
			int y = (int) pos_list[i].y;
			if(CheckAreas (x, y)){
				map.Set (x, y, 99);
				break;
			}
		}
	}
	
	private void SetObject() {
		SetObject(string.Empty);
	}

	private void SetObject(string obj_name, int x, int y){
		if(x < 0 || x >= map.width){
			return;
		}
		if(y < 0 || y >= map.height){
			return;
		}
		
		info_level.objects.Add (new InfoObject (obj_name, x, y));
		map.Set (x, y, 1);
	}
	
	private void SetObject(string obj_name) {
		string name = obj_name;
		// An empty name picks a random entry from the space-separated list, as the parameterless
		// overload does.
		if(name == string.Empty){
			string all_objs = "AngryRock AngryTree Bat BigSlime SmallSlime Skeleton Snake Spider ElixirLife Gold PotionLife ScrollMeteorit ScrollPush Shield Stings Torchlight Trader Web Chest Boots";

			string[] arr = all_objs.Split(' ');
			if(arr.Length > 0){
				name = arr[UnityEngine.Random.Range (0, arr.Length)];
			}
		}
		
		if(name != string.Empty){
			Vector2 free = GetRandomFreePlace(0);
			int x = (int)free.x;
			int y = (int)free.y;
			if(x > -1){
				info_level.objects.Add (new InfoObject (name, x, y));
				// Marking the cell 1 keeps GetRandomFreePlace from returning it again.
				map.Set (x, y, 1);
			}
		}
	}

	private Vector2 GetRandomFreePlace(int place_type) {
		List<Vector2> free = new List<Vector2>();
		for(int i = 0; i < map.width; i++) {
			for(int j = 0; j < map.height; j++) {
				if (map.Get(i, j) == place_type) {
					free.Add(new Vector2(i, j));
				}
			}
		}
		// (-1, -1) means no cell matched; callers test x > -1 before using it.
		Vector2 pos = Vector2.one * -1f;
		if(free.Count > 0){
			pos = free[Random.Range (0, free.Count)];
		}
		return pos;
	}
	
	private int GetMap(float x, float y) {
		return GetMap((int)x, (int)y);
	}
			 
	private int GetMap(int x, int y) {
		return map.Get(x, y);
	}
	
	private List<Vector2> FindRects() {
		List<Vector2> list = new List<Vector2>();
		
		// Stopping one short of each edge keeps the block's right and lower cells inside the grid.
		for(int i = 0; i < map.width - 1; i++) {
			for(int j = 0; j < map.height - 1; j++) {
				bool is_rect = true;
				
				if(this.GetMap(i, j) == 99){
					is_rect = false;
				}
				
				if(this.GetMap(i + 1, j) == 99){
					is_rect = false;
				}
				
				if(this.GetMap(i, j + 1) == 99){
					is_rect = false;
				}
				
				if(this.GetMap(i + 1, j + 1) == 99){
					is_rect = false;
				}
				
				if(is_rect){
					list.Add(new Vector2(i, j));
				}
			}
		}
		
		return list;
	}
	
	private Vector2 FindFirstPlace(int place, Array2d<int> array) {
		for(int i = 0; i < array.width; i++) {
			for(int j = 0; j < array.height; j++) {
				if(array.Get(i, j) == place) {
					return new Vector2(i, j);
				}
			}
		}

		return Vector2.one * -1f;
	}
	
	private bool CheckAreas(int wall_x, int wall_y) {
		// The copy keeps only walls as 99 and turns everything else to 0, so objects count as open
		// floor here.
		Array2d<int> arr = new Array2d<int>(this.map.width, this.map.height);
		
		for(int i = 0; i < this.map.width; i++) {
			for(int j = 0; j < this.map.height; j++) {
				if(this.GetMap(i, j) == 99) {
					arr.Set (i, j, 99);
				} else {
					arr.Set (i, j, 0);
				}
			}
		}

		arr.Set (wall_x, wall_y, 99);
		
		Vector2 pos = this.FindFirstPlace(0, arr);
		if(pos.x > -1f) {
			arr.Set((int) pos.x, (int) pos.y, 1);
			// A flood fill from the first free cell: each pass marks the four neighbours of every
			// marked cell. Spread toward larger x or y chains within one pass, but toward smaller
			// x or y moves one cell per pass, so 50 passes limit how far it reaches.
			for(int k = 0; k < 50; k++) {
				for(int i = 0; i < this.map.width; i++) {
					for(int j = 0; j < this.map.height; j++) {
						if(arr.Get(i, j) != 1){
							continue;
						}
						
						if (arr.Get(i + 1, j) == 0) {
							arr.Set(i + 1, j, 1);
						}

						if (arr.Get(i, j + 1) == 0) {
							arr.Set(i, j + 1, 1);
						}

						if (arr.Get(i - 1, j) == 0) {
							arr.Set(i - 1, j, 1);
						}
						
						if (arr.Get(i, j - 1) == 0) {
							arr.Set(i, j - 1, 1);
						}
					}
				}
			}
			// Any 0 left means a free cell was cut off or not reached, so the wall is rejected;
			// true means every free cell joined the first one.
			pos = this.FindFirstPlace(0, arr);
			if(pos.x > -1f) {
				return false;
			}

			return true;
		}

		return false;
	}
}
