// Stand-in for the 2D Toolkit sprite and text classes (tk2dBaseSprite, tk2dSprite,
// tk2dSlicedSprite, tk2dTextMesh): they only hold the sprite name, colour, size and text that the
// scripts set; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public string sprite_name = string.Empty;

	public void SetSprite(string name)
	{
		sprite_name = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(100f, 100f);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

namespace tk2dRuntime.TileMap
{
	/// <summary>Only the namespace is used (by a using directive).</summary>
	static class Namespace
	{
	}
}
