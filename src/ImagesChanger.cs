using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives all the images of an effect one sprite, e.g. the flying pieces of a broken wall take the
/// art of the wall they came from.
/// </summary>
public class ImagesChanger : MonoBehaviour
{
	[SerializeField] private List<tk2dSprite> images = new List<tk2dSprite>();

	public void SetSprites(string sprite_name)
	{
		foreach (tk2dSprite image in images)
		{
			image.SetSprite(sprite_name);
		}
	}
}
