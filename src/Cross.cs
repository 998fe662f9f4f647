/*
 * On init, drops the sprite from 40 units above its resting spot with a half-second cubic ease-in,
 * then spawns smoke on its cell.
 */
using UnityEngine;
using System.Collections;

public class Cross : LevelObject
{
	private Vector3 start = Vector3.zero;
	private Vector3 finish = Vector3.zero;

	public override void Init()
	{
		base.Init();
		finish = sprite.transform.localPosition;
		start = finish + new Vector3(0, 40);
		StartCoroutine("Falling");
	}

	private IEnumerator Falling()
	{
		float falling_timer = 0;
		float falling_time = 0.5f;

		while(true)
		{
			falling_timer += Time.deltaTime;
			float t = falling_timer / falling_time;
			if(t > 1)
				t = 1;
			sprite.transform.localPosition = start + (finish - start) * Easing.easeInCubic(t, 0, 1, 1);
			yield return null;
			// This is checked after the yield, so the fully landed frame is drawn before the smoke
			// appears.
			if(t >= 1)
			{
				Level.Instance.CreateLevelObject("FxBrokeWallSmoke", X, Y, Layers.Level_Objects - 5);
				break;
			}
		}
	}

	public override float GetPositionZ()
	{
		return Layers.Level_Top;
	}
}
