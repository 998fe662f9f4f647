/*
 * Fades the alpha of the attached Renderer's material, tinted white. Show fades from 0 to 1 and
 * Hide from 1 to 0, each at 2 per second, so a fade takes about 0.5 s. FastShow and FastHide jump
 * straight to the end value.
 */
using UnityEngine;

public class DarkScreen : MonoBehaviour {

    bool show;
    bool hide;
    float alpha = 1.0f;

    public DarkScreen() { }

    void Start() {
        
    }

    public bool IsShowing() {
        return show;
    }

    public void Show() {
        show = true;
        hide = false;
        alpha = 0.0f;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
    }

    /// <summary>
    /// Leaves the show and hide flags as they are, so a fade still in progress can change alpha
    /// again on the next Update.
    /// </summary>
    public void FastShow() {
        alpha = 1.0f;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
    }

    public void FastHide() {
        alpha = 0.0f;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
    }

    public void Hide() {
        show = false;
        hide = true;
        alpha = 1.0f;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
    }

    void Update() {
        if (show && alpha < 1.0f) {
            alpha += Time.deltaTime * 2.0f;
            if (alpha > 1.0f) {
                alpha = 1.0f;
            }
            GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
        }
        if (hide && alpha > 0.0f) {
            alpha -= Time.deltaTime * 2.0f;
            if (alpha < 0.0f) {
                alpha = 0.0f;
            }
            GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
        }
    }
}
