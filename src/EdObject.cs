/*
 * A placed editor object. Set gives it its type name, matching sprite and grid cell, and on Start
 * it pops in. Once the pop-in ends, a mouse press scales it to 1.2 and a release scales it back to
 * 1. A release during the press animation sets need_back_scale, so the return starts when that
 * animation ends. A click selects it through EdManager.instance, and GetZ supplies the depth
 * offset that EdManager's sorting adds.
 */
using System.Collections;
using UnityEngine;

public class EdObject : MonoBehaviour {

    [SerializeField]
    tk2dSprite sprite;

    [HideInInspector]
    public bool is_mouse_down = false;

    bool is_showing = false;
    bool is_scaling = false;
    bool need_back_scale = false;

    [HideInInspector]
    public int x = 0;
    [HideInInspector]
    public int y = 0;

    private void Start() {
        StartCoroutine(Showing());
    }

    /// <summary>
    /// The GameObject name doubles as the object type that EdManager compares and serializes.
    /// </summary>
    public void Set(string _name, int _x, int _y) {
        name = _name;
        sprite.SetSprite(name);
        x = _x;
        y = _y;
    }

    private void OnMouseUpAsButton() {
        if (EdManager.instance) {
            EdManager.instance.SelectEdObject(this);
        }
    }

    private void OnMouseDown() {
        if (!is_showing) {
            StartCoroutine(SetScale(1.2f));
            is_mouse_down = true;
        }
    }

    private void OnMouseUp() {
        if (!is_showing) {
            is_mouse_down = false;
            if (!is_scaling) {
                StartCoroutine(SetScale(1.0f));
            } else {
                need_back_scale = true;
            }
        }
    }

    IEnumerator Showing() {
        float timer = 0.0f;
        float time = 0.5f;
        is_showing = true;
        while (timer < time) {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1.0f);
            // Passes a start value of 0.5, a change of 0.5 and an overshoot of 2.5, so after 0.5 s
            // the scale settles at 1.
            transform.localScale = Vector3.one * Easing.EaseOutBack(t, 0.5f, 0.5f, 1.0f, 2.5f);
            
            yield return null;
        }
        is_showing = false;
    }

    IEnumerator SetScale(float scale) {
        float timer = 0.0f;
        float time = 0.3f;
        is_scaling = true;
        float begin_scale = transform.localScale.x;
        while (timer < time) {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1.0f);
            transform.localScale = Vector3.one * Easing.EaseOutExpo(t, begin_scale, scale - begin_scale, 1.0f);

            yield return null;
        }
        is_scaling = false;
        if (need_back_scale) {
            need_back_scale = false;
            StartCoroutine(SetScale(1.0f));
        }
    }

    public float GetZ() {
        // Ladder, Web and Stings add 100 on top of the sort index; for example, a Web at index 1
        // ends up at z 101.
        if (name == LevelObject.Other_Ladder) {
            return 100.0f;
        }
        if (name == LevelObject.Other_Web) {
            return 100.0f;
        }
        if (name == LevelObject.Other_Stings) {
            return 100.0f;
        }
        return 0.0f;
    }
}
