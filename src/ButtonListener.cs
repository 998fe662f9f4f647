/*
 * Receives clicks forwarded by ButtonBase; both callbacks do nothing here, so subclasses override
 * whichever one they need.
 */
using UnityEngine;

public class ButtonListener : MonoBehaviour {	

	public virtual void ButtonPressByName(string btn_name) {
		
	}
	
	public virtual void ButtonPress(GameObject btn){
	}
}
