using System.Collections.Generic;

/// <summary>
/// Holds the game's levels in order, as XmlSaver.LoadLevels fills them. No scene object creates
/// it, so the single instance exists from the first use of the class.
/// </summary>
public class StorageLevels
{
	public static StorageLevels Instance = new StorageLevels();

	public List<InfoLevel> levels = new List<InfoLevel>();
}
