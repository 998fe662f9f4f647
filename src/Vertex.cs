/// <summary>
/// A graph point whose search state (Dist, IsVisit, LastVertex) is rewritten by every FindPath
/// call; Resistance adds to the cost of each link touching it.
/// </summary>
public class Vertex {
	public float x;
	public float y;
	public bool IsVisit;
	public Vertex LastVertex;
	public float Resistance;
	public float Dist = float.MaxValue;
}
