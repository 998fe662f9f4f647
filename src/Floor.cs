/*
 * Passes mouse hover, press and release on a floor tile to the editor manager, with the tile's
 * grid coordinates; a press also reaches the level.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
	public int x;
	public int y;

	private void OnMouseOver()
	{
		if(EdManager.instance != null)
		{
			EdManager.instance.MouseOver(x, y);
		}
	}

	private void OnMouseExit()
	{
	}

	private void OnMouseDown()
	{
		if(Level.Instance != null)
		{
			Level.Instance.MouseDown(x, y);
		}
		if(EdManager.instance != null)
		{
			EdManager.instance.MouseDown(x, y);
		}
	}

	private void OnMouseUp()
	{
		if(EdManager.instance != null)
		{
			EdManager.instance.MouseUp(x, y);
		}
	}
}
