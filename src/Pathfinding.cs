/*
 * Stores a graph of points and undirected links and finds the cheapest route between two points
 * with Dijkstra's method. A link costs the straight-line distance plus the Resistance of both
 * ends. Search state lives in the Vertex objects, so each call overwrites the previous one's, and
 * the route is rebuilt by following LastVertex back from the finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinding {
	public List<Vertex> vertexs = new List<Vertex>();
	public List<Link> links = new List<Link>();

	public Vertex AddVertex(float x, float y)
	{
		Vertex v = new Vertex();
		v.x = x;
		v.y = y;
		vertexs.Add(v);
		return v;
	}

	public void AddLink(Vertex v1, Vertex v2)
	{
		Link link = new Link();
		link.v1 = v1;
		link.v2 = v2;
		links.Add(link);
	}
																			
	public List<Vertex> FindPath(Vertex start, Vertex finish)
	{
		if (start == null || finish == null) {
			return null;		
		}
		Vertex vert = null;

		// Resetting every vertex keeps state from an earlier search out of this one.
		for(int i = 0; i < vertexs.Count; i++)
		{
			vert = vertexs[i];
			vert.Dist = float.MaxValue;
			vert.IsVisit = false;
			vert.LastVertex = null;
		}
		start.Dist = 0f;
		bool is_done = false;
		int steps = 0;
		vert = null;
		
		while (!is_done) {
			int current = -1;

			for(int j = 0; j < this.vertexs.Count; j++)
			{
				if (!this.vertexs[j].IsVisit)
				{
					current = j;
					break;
				}
			}
			if (current == -1) {
				break;
			}
			// Takes the unvisited vertex with the smallest Dist; unreached vertices keep
			// float.MaxValue and are still taken once the reachable ones are done.
			for(int j = 0; j < this.vertexs.Count; j++)
			{
				if (!this.vertexs[j].IsVisit && this.vertexs[j].Dist < this.vertexs[current].Dist)
				{
					current = j;
				}
			}
			vert = this.vertexs[current];
			List<Vertex> list = new List<Vertex>();

			for(int j = 0; j < this.links.Count; j++)
			{
				Link link = this.links[j];
				if (link.v1 == vert)
				{
					list.Add(this.links[j].v2);
				}
				else if (link.v2 == vert)
				{
					list.Add(link.v1);
				}
			}
			for(int j = 0; j < list.Count; j++)
			{
				Vertex neighbour = list[j];
				if (!neighbour.IsVisit)
				{
					float dx = vert.x - neighbour.x;
					float dy = vert.y - neighbour.y;
					float dist = Mathf.Sqrt((dx * dx) + (dy * dy));
					// Example: vert at (0,0) with Resistance 1 and neighbour at (3,4) with
					// Resistance 2 gives 5 + 1 + 2 = 8.
					dist += neighbour.Resistance + vert.Resistance;
					if ((vert.Dist + dist) < neighbour.Dist)
					{
						neighbour.Dist = vert.Dist + dist;
						neighbour.LastVertex = vert;
					}
				}
			}
			vert.IsVisit = true;
			steps = steps + 1;
			// Caps the search at 1001 vertex selections, so larger graphs are only partly
			// searched.
			if (steps > 1000)
			{
				is_done = true;
			}
		}
		
		if (finish.Dist >= float.MaxValue) {
			return null;
		}
		List<Vertex> resultList = new List<Vertex>();
		while (true)
		{
			for(int j = 0; j < this.vertexs.Count; j++)
			{
				if (this.vertexs[j] == finish)
				{
					resultList.Add(this.vertexs[j]);
					if (this.vertexs[j].LastVertex != null)
					{
						finish = this.vertexs[j].LastVertex;
						break;
					}
					finish = null;
					break;
				}
			}
			// The walk stops when it reaches start, before adding it, so the returned path holds
			// start only when start and finish are the same vertex.
			if (finish == null || finish == start)
			{
				break;
			}
		}
		List<Vertex> path = new List<Vertex>();

		for(int j = resultList.Count - 1; j >= 0; j--)
		{
			path.Add(resultList[j]);
		}
		return path;
	}
}
