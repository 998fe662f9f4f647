/*
 * Slides core between its own starting local position, where it is shown, and that position offset
 * by start_pos, where it is hidden. Show and Hide set a direction flag and restart the timer.
 * Update then eases the position with an overshoot and clears the flag when done. A delay passed
 * to Show holds either direction until it runs out.
 */
using UnityEngine;

public class MovingPanel : MonoBehaviour
{
    [SerializeField]
    private Transform start;
    [SerializeField]
    private Transform finish;
    [SerializeField]
    private GameObject core;
    [SerializeField]
    private Vector2 start_pos = Vector2.zero;
    private Vector3 start_position = Vector3.zero;
    private Vector3 finish_position = Vector3.zero;

    private float timer = 0;
    private float time = 0.8f;
    private float delay = 0;
    private bool show = false;
    private bool hide = false;

    void Start()
    {
        finish_position = core.transform.localPosition;
        start_position.Set(start_pos.x, start_pos.y, 0);
        // E.g. core at (0, 0, 0) with start_pos (0, 300) gives a hidden position of (0, 300, 0).
        start_position += finish_position;
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (show || hide)
        {
            // The 1.5 factor makes each move last 0.8 / 1.5 ≈ 0.53 s.
            timer += Time.deltaTime * 1.5f;
            float t = timer / time;
            if (t > 1) t = 1;
            if (show)
            {
                core.transform.localPosition = start_position + (finish_position - start_position) * Easing.EaseOutBack(t, 0, 1, 1, 1);
            }
            else
            {
                core.transform.localPosition = finish_position + (start_position - finish_position) * Easing.EaseOutBack(t, 0, 1, 1, 1);
            }
            if (t >= 1)
            {
                if (show)
                    show = false;
                else
                    hide = false;
            }
        }
    }

    public void Show()
    {
        Show(0);
    }

    /// <summary>
    /// To start at the specified delay.
    /// </summary>
    public void Show(float _delay)
    {
        delay = _delay;
        show = true;
        hide = false;
        timer = 0;
    }

    /// <summary>
    /// Fasts to hide without any animation.
    /// </summary>
    public void FastHide()
    {
        // Only the position changes; a show or hide already running keeps moving the core on later
        // frames.
        core.transform.localPosition = start_position;   
    }

    public void Hide()
    {
        show = false;
        hide = true;
        timer = 0;
    }
}
