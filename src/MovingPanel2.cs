/*
 * Moves core between the local positions of two direct children named "start" and "finish", found
 * once in Awake. The move is a 0.75 s coroutine with an overshoot easing. Show goes to finish and
 * Hide back to start. Each call starts a new coroutine without stopping earlier ones, so
 * overlapping calls all write the position every frame.
 */
using UnityEngine;
using System.Collections;

public class MovingPanel2 : MonoBehaviour
{
    [SerializeField]
    private GameObject core;

    private Transform start;
    private Transform finish;

    void Awake()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform tr = transform.GetChild(i);
            if(tr.name == "start")
            {
                start = tr;
            }
            else if(tr.name == "finish")
            {
                finish= tr;
            }
        }
    }

	void Start ()
    {
	}

    public void Show()
    {
        StartCoroutine(Showing(start, finish));
    }

    /// <summary>
    /// Shows after the specified delay.
    /// </summary>
    public void Show(float delay)
    {
        // Invoke runs the method named "Show" after delay seconds.
        Invoke("Show", delay);
    }

    public void Hide()
    {
        StartCoroutine(Showing(finish, start));
    }

    /// <summary>
    /// Fasts to hide without any animation.
    /// </summary>
    public void FastHide()
    {
        core.transform.localPosition = start.localPosition;
    }

    private IEnumerator Showing(Transform st, Transform fn)
    {
        float timer = 0;
        float time = 0.75f;
        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);
            core.transform.localPosition = st.localPosition + (fn.localPosition - st.localPosition) *
                Easing.EaseOutBack(t, 0, 1, 1, 1);
            yield return 0;
        }
    }

	void Update ()
    {
	}
}
