/*
 * Publishes this object's Camera in a static field during Awake.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
	public static Camera Instance = null;

	void Awake ()
	{
		Instance = gameObject.GetComponent<Camera>();
	}
}
