using System.Collections.Generic;

/// <summary>
/// One level as read from Levels.xml or built by a generator: name, pack, wiki help object, size
/// and minimum steps as the XML text holds them, and the objects placed on the grid.
/// </summary>
public class InfoLevel
{
	public string level_name = string.Empty;
	/// <summary>
	/// A field, not a property, because XmlSaver parses into it with Int32.TryParse(out ...).
	/// </summary>
	public int level_pack;
	/// <summary>
	/// Empty when the level has no wiki object to show at its start.
	/// </summary>
	public string level_help = string.Empty;
	public string level_size = string.Empty;
	public string level_min_steps = string.Empty;

	public List<InfoObject> objects = new List<InfoObject>();
}
