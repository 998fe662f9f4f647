/*
 * Finds routes on a grid with a Dijkstra-style search. Cells are kept in one flat list indexed x +
 * y * width. A step costs 1 plus the resistance of both cells, and a negative resistance blocks a
 * cell. GetDirection fills resistances from a map, runs GetPath and returns the first cell to step
 * into. Search state lives on the cells and is reset at the start of each GetPath, so one instance
 * cannot run two searches at once.
 */
using UnityEngine;
using System.Collections.Generic;


public class PathCell
{
	public int 	x;
	public int 	y;
	/// <summary>
	/// 30000 means unreached; GetPath treats any distance at or above it as no route.
	/// </summary>
	public int 	distance = 30000;
	public bool visited = false;
	/// <summary>
	/// A negative value makes the cell impassable. Otherwise the value is added to the cost of
	/// stepping both into and out of the cell.
	/// </summary>
	public int	resistance;
	/// <summary>
	/// Predecessor on the best known route, followed backwards to rebuild the path.
	/// </summary>
	public PathCell last_cell = null;
}

public class PathfindingCell
{
	public int 			width;
	public int 			height;
	public List<PathCell> cells = new List<PathCell>();
	
	public PathfindingCell(int w, int h)
	{
		width = w;
		height = h;

		// Cells are filled row by row, so list position x + y * width matches GetCell's index.
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				PathCell cell = new PathCell();
				cell.x = x;
				cell.y = y;
				cells.Add(cell);
			}
		}
	}

	public PathCell GetCell(int x, int y)
	{
		if (x < 0 || x >= width || y < 0 || y >= height)
			return null;

		int i = x + y * width;
		if (i < cells.Count)
			return cells[i];

		return null;
	}

	public void SetCell(int x, int y, PathCell cell)
	{
		if (x < 0 || x >= width || y < 0 || y >= height)
			return;

		int i = x + y * width;
		if (i < cells.Count)
			cells[i] = cell;
	}

	public List<Vector2> GetPath(PathCell start, PathCell finish)
	{
		if (start == null || finish == null)
			return null;

		List<PathCell> q = new List<PathCell>();
		PathCell c = null;
		
		// Clears state left by the previous search before starting.
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
		{
			c = GetCell(x, y);
			c.distance = 30000;
			c.visited = false;
			c.last_cell = null;
		}

		q.Add(start);
		start.distance = 0;

		int steps = 0;
		bool is_found = false;

		while(!is_found)
		{
			if (q.Count <= 0)
				break;

			// Linear scan for the smallest distance. A cell can sit in the queue more than once,
			// because it is re-added whenever its distance improves.
			PathCell current = q[0];

			for (int i = 1; i < q.Count; i++)
			{
				if (q[i].distance < current.distance)
					current = q[i];
			}

			int[] dx = {1, 0, -1, 0};
			int[] dy = {0,1,0,-1};

			for (int i = 0; i < dx.Length; i++)
			{
				int x = current.x + dx[i];
				int y = current.y + dy[i];

				c = GetCell(x, y);

				if (c != null &&
				    !c.visited &&
				    c.resistance >= 0)
				{
					// Example: stepping from a cell with resistance 0 into one with resistance 2
					// costs 1 + 0 + 2 = 3.
					int step_cost = 1;

					step_cost += current.resistance + c.resistance;

					if (current.distance + step_cost < c.distance)
					{
						c.distance = current.distance + step_cost;
						c.last_cell = current;

						q.Add(c);
					}
				}
			}

			q.Remove(current);
			current.visited = true;
			// The outer loop ends when finish is taken from the queue, with its shortest distance.
			if (current == finish)
			{
				is_found = true;
			}
			// Expansions are capped at 1000. If finish has not been reached by then, its distance
			// stays 30000 and null is returned.
			if ((++steps) > 1000)
				break;
		}

		if (finish.distance >= 30000)
			return null;

		steps = 0;
		List<PathCell> back_path = new List<PathCell>();
		back_path.Add(finish);
		
		// Walks last_cell links back from finish and stops before start, so start is left out. For
		// example, from (0,0) to (2,0) the reversed result is (1,0), (2,0).
		while(finish != null)
		{
			PathCell lc = finish.last_cell;
			
			// start equal to finish has no link back, and its path is the one cell.
			if (lc == start || lc == null)
				break;
			
			finish = lc;
			back_path.Add(finish);

			if ((++steps) > 1000)
				break;
		}

		List<Vector2> path = new List<Vector2>();
		for (int i = back_path.Count - 1; i >= 0; i--)
		{
			path.Add(new Vector2(back_path[i].x, back_path[i].y));
		}

		return path;
	}

	/// <summary>
	/// Cells true in blocks_map get resistance -1 and the rest 0, so every open step costs 1. p[0]
	/// is the neighbouring cell to move into, not a unit vector. (-1,-1) means no route. blocks_map
	/// must cover at least width by height.
	/// </summary>
	public Vector2 GetDirection(Array2d<bool> blocks_map, int x1, int y1, int x2, int y2)
	{
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
		{
			PathCell c = GetCell(x, y);
			
			if (blocks_map.Get(x, y))
				c.resistance = -1;
			else
				c.resistance = 0;
		}

		PathCell 		start = GetCell(x1, y1);
		PathCell 		finish = GetCell(x2, y2); 
		List<Vector2> p = GetPath(start, finish);

		if (p != null && p.Count > 0)
			return p[0];

		return Vector2.one * (-1.0f);
	}

	/// <summary>
	/// Resistances are copied as given, so negative entries block and larger ones make a cell
	/// costlier to cross.
	/// </summary>
	public Vector2 GetDirection(Array2d<int> resist_map, int x1, int y1, int x2, int y2)
	{
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
		{
			PathCell c = GetCell(x, y);
			
			c.resistance = resist_map.Get(x, y);
		}
		
		PathCell 		start = GetCell(x1, y1);
		PathCell 		finish = GetCell(x2, y2); 
		List<Vector2> 	p = GetPath(start, finish);
		
		if (p != null && p.Count > 0)
			return p[0];
		
		return Vector2.one * (-1.0f);
	}
}
