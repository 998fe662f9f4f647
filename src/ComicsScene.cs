/*
 * A comic panel. Stopping it makes the manager start the next panel before this one hides itself;
 * fade calls pass through to the manager.
 */
using UnityEngine;

public class ComicsScene : MonoBehaviour {

	[SerializeField] private ComicsManager comics_manager;

	public void PlayAnimation() {
		gameObject.SetActive(true);
	}

	public void StopAnimation() {
		comics_manager.PlayNextComicsScene(this);
		gameObject.SetActive(false);
	}

	public void ShowFade() {
		comics_manager.ShowFade();
	}

	public void HideFade() {
		comics_manager.HideFade();
	}

}
