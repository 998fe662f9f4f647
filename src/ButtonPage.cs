/*
 * A button variant that keeps the press shrink but, by overriding MouseDown, plays no click sound.
 */
using UnityEngine;

public class ButtonPage : ButtonBase {
	protected override void MouseDown ()
	{
		transform.localScale = base_scale*.95f;
	}
}
