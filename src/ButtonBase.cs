/*
 * A clickable base that shrinks to 95% on press, plays a click sound and restores its scale on
 * release. On a completed click it passes its GameObject's name and the GameObject itself to the
 * assigned ButtonListener.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour {
	[SerializeField]ButtonListener listener;
	
	protected Vector3 base_scale = Vector3.one;
	
	// Use this for initialization
	void Start () {
		// The scale is taken once at Start, and every release resets to it.
		base_scale = transform.localScale;
	}
	
	void OnMouseOver () {		
	}
	
	void OnMouseExit(){
	}
	
	void OnMouseDown(){		
		MouseDown();
	}
	
	void OnMouseUp(){
		transform.localScale = base_scale;
	}
	
	protected virtual void MouseDown(){
		transform.localScale = base_scale*.95f;
		if (SoundManager.Instance) SoundManager.Instance.PlaySound("click");
	}
	
	public void SetButtonListener(ButtonListener _listener){
		listener = _listener;
	}
	
	void OnMouseUpAsButton(){
		if(listener)
		{
			listener.ButtonPressByName(gameObject.name);
			listener.ButtonPress(gameObject);
		}
	}
}
