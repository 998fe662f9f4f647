/// <summary>
/// Size of the backdrop maze, w columns by h rows; DecorManager sets both after creating it.
/// </summary>
public class MazeGen
{
	public int w;
	public int h;
}
