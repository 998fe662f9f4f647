/*
 * Drives a bouncy uniform scale: each frame the gap to target_scale adds to velocity, which is
 * damped by 0.7 and added to scale. Scale is clamped to 0..1.2 and multiplied by the starting x
 * and y scale. Init sets both values so the object rests, while SetScale alone makes it spring
 * back to the target.
 */
using UnityEngine;

public class Spring : MonoBehaviour {

	public float scale = 1;
	private float target_scale = 1;
	private float velocity;
	private Vector2 baseScale = new Vector2(1,1);

	// Use this for initialization
	void Start () {

		baseScale.x = this.gameObject.transform.localScale.x;
		baseScale.y = this.gameObject.transform.localScale.y;

	}
	
	// Update is called once per frame
	void Update () {

		float f = (target_scale - scale) * Time.deltaTime *10;
		if(f>5)f = 5;
		if(f<-5)f = -5;

		velocity += f;
		velocity *= 0.7f;

		scale +=velocity;

		if(scale>1.2f)scale = 1.2f;
		if(scale<0)scale = 0;

		transform.localScale = new Vector3(baseScale.x*scale,baseScale.y*scale,scale);
	}

	public void Init (float scl) {
		scale = scl;
		target_scale = scl;
	}

	public void SetScale (float new_scale) {
		scale = new_scale;
	}

	public void SetTargetScale (float new_scale) {
		target_scale = new_scale;
	}

}
