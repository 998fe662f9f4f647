/*
 * Fades a circle sprite in while shrinking it, then fades it out. Show ramps alpha to 0.9 over 0.5
 * s while the scale falls linearly from 3 to 1. Hide fades alpha from 0.9 to 0 over 0.1 s. Awake
 * makes the circle invisible at start.
 */
using UnityEngine;

public class CircleFade : MonoBehaviour {

    [SerializeField]
    tk2dBaseSprite circle;

    float timer = 0.0f;

    float time = 0.5f;

    bool show = false;
    bool hide = false;

    void Awake() {
        Color col = circle.color;
        col.a = 0.0f;
        circle.color = col;
    }

    public void Show() {
        timer = 0.0f;
        show = true;
    }

    public void Hide() {
        timer = 0.0f;
        time = 0.1f;
        hide = true;
    }

    void Update() {
        timer += Time.deltaTime;
        float t = timer / time;
        if (t > 1.0f) {
            t = 1.0f;
        }
        const float alpha = 0.9f;
        if (show) {
            Color col = circle.color;
            col.a = t * alpha;
            circle.color = col;

            float scale = Easing.easeInCubic(t, 0.0f, 1.0f, 1.0f);
            // Example: halfway through, t = 0.5 gives a scale of (1 - 0.5) * 2 + 1 = 2.
            scale = (1.0f - t) * 2.0f + 1.0f;
            transform.localScale = Vector3.one * scale;
            if (t >= 1.0f) {
                show = false;
            }
        } else if (hide) {
            Color col = circle.color;
            col.a = (1.0f - t) * alpha;
            circle.color = col;

            if (t >= 1.0f) {
                hide = false;
            }
        }
    }
}
