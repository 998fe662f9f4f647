/*
 * Pops up a localized message by scaling it in, keeps it until 1.2 seconds after the call, then
 * scales it out. After that it deactivates the object and tells Level to continue with
 * NextLevelStack. tr is set in Start, so Show must not run before Start.
 */
using UnityEngine;
using System.Collections;

public class MessageOnLevel : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text txt;

    private Transform tr;
    private float hide_delay = 0;

    void Start()
    {
        tr = transform;
    }

    public void Show(string txt_id)
    {
        tr.localScale = Vector3.zero;
        txt.text = Langs.instance.GetWord(txt_id);
        // The countdown in Update starts when Show is called, so the 0.5 s pop-in uses part of
        // these 1.2 s.
        hide_delay = 1.2f;
        StartCoroutine(Showing());
    }

    private void Hide()
    {
        StartCoroutine(Hidding());
    }

    private IEnumerator Showing()
    {
        float timer = 0;
        float time = 0.5f;
        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);
            tr.localScale = Vector3.one * Easing.EaseOutExpo(t, 0, 1, 1);
            yield return 0;
        }
    }

    private IEnumerator Hidding()
    {
        float timer = 0;
        float time = 0.5f;
        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);
            tr.localScale = Vector3.one * (1 - Easing.EaseInExpo(t, 0, 1, 1));
            yield return 0;
        }
        tr.localScale = Vector3.zero;
        gameObject.SetActive(false);
        // Runs only after the hide animation ends, so the next level step waits for the message to
        // vanish.
        Level.Instance.NextLevelStack();
    }

    void Update()
    {
        if (hide_delay > 0)
        {
            hide_delay -= Time.deltaTime;
            if (hide_delay < 0)
            {
                Hide();
            }
        }
    }
}
