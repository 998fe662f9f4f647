/// <summary>
/// An undirected edge between two vertices; Pathfinding treats v1 and v2 alike when collecting
/// neighbours.
/// </summary>
public class Link {
	public Vertex v1;
	public Vertex v2;
}
