/*
 * An editor tool button. Clicking it enlarges it to show that it is active and forwards the click
 * to its listener. Pressing it plays a click sound. Holding it opens the wiki dialog for the
 * button's object name.
 */
using UnityEngine;

public class EdButton : MonoBehaviour {

	[SerializeField] private ButtonListener listener;

	/// <summary>
	/// Found on this same GameObject; Activate and Deactivate scale its transform.
	/// </summary>
	private UnityEngine.UI.Image image;
	private bool activated;
	private bool is_mouse_down;
	private float mouse_down_timer;
	private float mouse_down_time = 1f;

	private void Start() {
		image = gameObject.GetComponent<UnityEngine.UI.Image>();
		Deactivate();
	}

	private void OnMouseUpAsButton() {
		// Without a listener the click does nothing, not even the highlight.
		if(listener) {
			Activate();
			listener.ButtonPress(gameObject);
		}
	}

	public void Activate() {
		activated = true;
		image.transform.localScale = Vector3.one * 1.4f;
	}

	public void Deactivate() {
		activated = false;
		image.transform.localScale = Vector3.one;
	}

	private void OnMouseDown() {
		is_mouse_down = true;
		if(SoundManager.Instance) {
			SoundManager.Instance.PlaySound("click");
		}
	}

	private void OnMouseUp() {
		is_mouse_down = false;
		mouse_down_timer = 0f;
	}

	private void OnMouseExit() {
		is_mouse_down = false;
		mouse_down_timer = 0f;
	}

	/// <summary>
	/// Holding longer than one second opens the wiki dialog for this button's object name, once a
	/// press.
	/// </summary>
	private void Update() {
		if(is_mouse_down) {
			mouse_down_timer += Time.deltaTime;
			if(mouse_down_timer > mouse_down_time) {
				is_mouse_down = false;
				DialogWiki dlg = DialogManager.Instance.ShowDialog<DialogWiki>("DialogWiki");
				if(dlg!=null) {
					dlg.unlock_all_objects = true;
					// Unlocking all objects first lets the wiki show this entry whatever the
					// player has unlocked.
					dlg.ShowObject(name);
				}
			}
		}
	}

}
