/// <summary>
/// One object of a level layout: the prefab name and its cell on the level grid.
/// </summary>
public class InfoObject
{
	public string object_name = string.Empty;
	public int object_position_x;
	public int object_position_y;

	public InfoObject()
	{
	}

	public InfoObject(string _name, int _x, int _y)
	{
		object_name = _name;
		object_position_x = _x;
		object_position_y = _y;
	}
}
