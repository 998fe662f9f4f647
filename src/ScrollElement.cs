/*
 * Forwards mouse press and release on this collider to scroll_manager.
 */
using UnityEngine;

public class ScrollElement : MonoBehaviour {
	public ScrollManager scroll_manager;

	void OnMouseDown()
	{
		scroll_manager.StartScroll();
	}

	void OnMouseUp()
	{
		scroll_manager.FinishScroll();
	}

}
