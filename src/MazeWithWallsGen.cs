/*
 * Carves a random maze into a grid in which true marks a wall. It opens one random cell, then
 * repeatedly picks a wall cell that touches exactly one open cell and has at least three wall
 * neighbours, and grows a random corridor from it. This repeats until no wall cell qualifies. The
 * walls field is shared by GetMap and the two neighbour counters, so the counters only give
 * meaningful results during a GetMap call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeWithWallsGen
{
	private Array2d<bool> walls;

	public MazeWithWallsGen()
	{
	}

	public Array2d<bool> GetMap(int width, int height)
	{
		// The length term multiplies by zero, so every corridor gets the same cap of 100 whatever
		// the width.
		return GetMap(width, height, width / 3 * 0 + 100);
	}
	
	public Array2d<bool> GetMap(int width, int height, int max_len)
	{
		int x0 = 0;
		int y0 = 0;
		// A fresh grid is made on every call, so earlier results are not overwritten by later
		// calls.
		walls = new Array2d<bool>(width, height);
		walls.Set(true);

		x0 = Random.Range(0, width);
		y0 = Random.Range(0, height);
		walls.Set(x0, y0, false);

		while (true)
		{
			List<Vector2> potential_start = new List<Vector2>();
			
			// A cell qualifies only with four in-grid neighbours (one open, three walls), because
			// off-grid neighbours count as neither. Border cells are therefore never carved here.
			// Joining just one open cell keeps the open cells a tree with no loops.
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++)
					if (walls.Get(x, y) &&
						CountAroundPath (x, y) == 1 &&
						CountAroundWalls (x, y) >= 3)
					{
						potential_start.Add (new Vector2(x, y));
					}
			
			// Each pass carves at least one cell, so the wall cells run out and the loop ends.
			if (potential_start.Count <= 0)
				break;
			
			Vector2 start_cell = potential_start[Random.Range(0, potential_start.Count)];
			x0 = (int)start_cell.x;
			y0 = (int)start_cell.y;
			walls.Set(x0, y0, false);
			int add_len = 0;

			while(true)
			{
				List<Vector2> cells = new List<Vector2>();
				int[] dx = {0, 1, 0, -1};
				int[] dy = {-1, 0, 1, 0};
				
				for (int i = 0; i < dx.Length; i++)
				{
					int x = x0 + dx[i];
					int y = y0 + dy[i];
					
					if (walls.InArray(x, y) && CountAroundPath(x, y) == 1 && CountAroundWalls(x, y) >= 3)
						cells.Add (new Vector2(x, y));
				}
				
				if (cells.Count <= 0)
					break;
				
				Vector2 next_cell = cells[Random.Range(0, cells.Count)];
				x0 = (int)next_cell.x;
				y0 = (int)next_cell.y;
				walls.Set(x0, y0, false);
				
				// The corridor stops after max_len + 1 carved steps beyond its start cell, or
				// earlier at a dead end. For example, with a cap of 100 the break happens when
				// add_len reaches 101.
				if ((++add_len) > max_len)
					break;
			}
		}

		return walls;
	}
	
	private int CountAroundPath(int x0, int y0)
	{
		int[] dx = {0, 1, 0, -1};
		int[] dy = {-1, 0, 1, 0};

		int count = 0;
		
		for (int i = 0; i < dx.Length; i++)
		{
			int x = x0 + dx[i];
			int y = y0 + dy[i];
			
			if (walls.InArray(x, y) && !walls.Get(x, y))
				count++;
		}
		
		return count;
	}
	
	private int CountAroundWalls(int x0, int y0)
	{
		int[] dx = {0, 1, 0, -1};
		int[] dy = {-1, 0, 1, 0};
		
		int count = 0;
		
		for (int i = 0; i < dx.Length; i++)
		{
			int x = x0 + dx[i];
			int y = y0 + dy[i];
			
			if (walls.InArray(x, y) && walls.Get(x, y))
				count++;
		}
		
		return count;
	}
}
