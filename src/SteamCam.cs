/*
 * Each physics step, eases the camera's y toward a point 30 above Hero.Instance, closing a share
 * of the gap equal to 5 times the frame time, then clamps y between -140 and 200.
 */
using UnityEngine;

public class SteamCam : MonoBehaviour {

    public static SteamCam instance = null;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}

    void FixedUpdate()
    {
        if (Hero.Instance)
        {

            Vector3 p = this.transform.position;
            float target_y = Hero.Instance.transform.position.y + 30;

            p.y += (target_y - p.y) * Time.deltaTime * 5;
            if (p.y > 200)
                p.y = 200;
            if (p.y < -140)
                p.y = -140;
            this.transform.position = p;

        }
    }
}
