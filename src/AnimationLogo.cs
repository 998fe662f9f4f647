/*
 * Exposes two public methods, each playing one named sound through Level.PlaySound.
 */
using UnityEngine;

public class AnimationLogo : MonoBehaviour {

	public AnimationLogo() {}

	public void PlaySoundPickUp() {
		Level.PlaySound("8bitPickUp");
	}

	public void PlaySoundLevelUp () {
		Level.PlaySound("8bitLevelUp");
	}

}
