/*
 * A grid button that passes its x and y to the owning DialogSelectTarget on press; code must set
 * all three fields.
 */
using UnityEngine;

public class ButtonSight : MonoBehaviour {
	
	[HideInInspector]public int x;
	[HideInInspector]public int y;
	
	[HideInInspector]public DialogSelectTarget dialog;
	
	void OnMouseDown(){
		dialog.SelectTarget(x, y);
	}
}
