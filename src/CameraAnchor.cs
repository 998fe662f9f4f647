/*
 * Places an object once at Start on a screen corner, edge midpoint or the centre. The chosen
 * anchor becomes a fraction of the screen, is scaled by the screen size and is converted to world
 * space through Camera.main, keeping the object's own z. SetAnchor changes the position only if it
 * is called before Start runs.
 */
using UnityEngine;

public class CameraAnchor : MonoBehaviour
{
	#region Anchor

	public enum EAnchor
	{
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight
	}

	[SerializeField]
	private EAnchor anchor_point = EAnchor.MiddleCenter;
	#endregion Anchor
	// Use this for initialization
	void Start ()
	{
		Vector3 p = Vector3.zero;
		switch(anchor_point)
		{
			case EAnchor.UpperLeft: 	p = new Vector3(0, 1); 		break;
			case EAnchor.UpperCenter: 	p = new Vector3(.5f, 1);	break;
			case EAnchor.UpperRight: 	p = new Vector3(1, 1);		break;
			case EAnchor.MiddleLeft: 	p = new Vector3(0, .5f);	break;
			case EAnchor.MiddleCenter: 	p = new Vector3(.5f, .5f);	break;
			case EAnchor.MiddleRight:	p = new Vector3(1, .5f);	break;
			case EAnchor.LowerLeft: 	p = new Vector3(0, 0);		break;
			case EAnchor.LowerCenter: 	p = new Vector3(.5f, 0);	break;
			case EAnchor.LowerRight: 	p = new Vector3(1, 0);		break;
		}
		// For example, UpperRight on a 1920x1080 screen gives the screen point (1920, 1080), the
		// top-right pixel corner.
		p = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * p.x, Screen.height * p.y));
		p.z = transform.position.z;
		transform.position = p;
	}
	
	public void SetAnchor(EAnchor _anchor){
		anchor_point = _anchor;
	} 
}
