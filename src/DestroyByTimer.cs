/*
 * Destroys its own GameObject on the first frame where elapsed time exceeds time, one second by
 * default.
 */
using UnityEngine;

public class DestroyByTimer : MonoBehaviour {

    float timer = 0.0f;
    public float time = 1.0f;

    void Update() {
        timer += Time.deltaTime;
        if (timer > time) {
            Destroy(gameObject);
        }
    }
}
