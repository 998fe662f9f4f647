/*
 * Each instance starts locked in Awake, with the lock sprite shown and the icon dimmed to 30%
 * alpha; Unlock hides the lock and restores full alpha.
 */
using UnityEngine;

public class ButtonLocking : MonoBehaviour {
	
	[SerializeField]tk2dSprite icon;
	[SerializeField]tk2dSprite locking;
	
	// Use this for initialization
	void Awake () {
		locking.gameObject.SetActive(true);
		Color new_color = icon.color;
		new_color.a = .3f;
		icon.color = new_color;
	}

	public void Unlock(){
		locking.gameObject.SetActive(false);
		Color new_color = icon.color;
		new_color.a = 1;
		icon.color = new_color;
	}
}
