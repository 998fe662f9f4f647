/*
 * A tab-like button. Clicking it sends itself to the listener. Select shows its content panel at
 * full opacity, and Unselect hides the panel and dims the tab. It keeps one of its child EdButtons
 * highlighted.
 */
using UnityEngine;
using System.Collections.Generic;

public class EdInsetButton : MonoBehaviour {

	[SerializeField] private ButtonListener listener;
	[SerializeField] private GameObject content;
	[SerializeField] private tk2dBaseSprite sprite;

	[SerializeField] 
	private List<EdButton> btns = new List<EdButton>();

	private void Awake() {
	}

	private void Start () {
	}

	/// <summary>
	/// Highlights the given button and resets all the others, so only one stays enlarged.
	/// </summary>
	public void ActivateEdButton(EdButton ed_btn) {
		foreach(EdButton btn in btns) {
			if(btn==ed_btn) {
				btn.Activate();
			} else {
				btn.Deactivate();
			}
		}
	}

	public void DeactivateAllButton() {
		foreach(EdButton btn in btns) {
			btn.Deactivate();
		}
	}

	private void OnMouseDown() {
		if(listener) {
			listener.ButtonPress(gameObject);
		}
	}

	private void OnMouseOver() {
	}

	private void OnMouseExit() {
	}

	public void Select() {
		content.SetActive(true);
		Color color = sprite.color;
		color.a = 1f;
		sprite.color = color;
	}

	public void Unselect() {
		content.SetActive(false);
		Color color = sprite.color;
		// Unselected tabs stay visible at 40% opacity.
		color.a = 0.4f;
		sprite.color = color;
	}

	private void Update () {
	}

}
