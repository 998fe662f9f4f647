/*
 * Scrolls content vertically by drag, with inertia and a pull back into the min_y to max_y range
 * after release. ScrollElement calls StartScroll on press and FinishScroll on release. Update
 * moves content every frame, following the pointer while pressed and coasting otherwise.
 * is_scrolling turns true only after the pointer has moved far enough, and LevelRoom reads it to
 * ignore taps that ended a drag. SetContentPos and MoveTo place the content directly.
 */
using UnityEngine;
using System.Collections;

public class ScrollManager : MonoBehaviour
{
    public float min_y = 0;
    public float max_y = 0;

    [SerializeField]
    private GameObject content;

    [HideInInspector]
    public bool is_scrolling = false;
    private bool is_press = false;
    private Vector3 base_loc_pos = Vector3.zero;
    private Vector3 start_scroll = Vector3.zero;
    private Vector3 start_pos = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    private Vector3 last_mouse_pos = Vector3.zero;
    private Vector3 mouse_pos = Vector3.zero;

	void Start () {
        base_loc_pos = transform.localPosition;
        // Seeds mouse_pos so the first frame's velocity has a previous point.
        mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

    void Update()
    {
        UpdateScroll();
    }

    public void SetContentPos(float y)
    {
        if (y < min_y) y = min_y;
        if (y > max_y) y = max_y;

        Vector3 loc_pos = content.transform.localPosition;
        loc_pos.y = y;
        content.transform.localPosition = loc_pos;
    }

    public void MoveTo(float finish_y)
    {
        StartCoroutine(Moving(finish_y));
    }

    private IEnumerator Moving(float finish_y)
    {
        float start_y = content.transform.localPosition.y;
        float timer = 0;
        float time = 1.5f;
        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);
            Vector3 loc_pos = content.transform.localPosition;
            // Nothing clamps this target, and UpdateScroll keeps applying coasting and the pull
            // back on the same frames.
            loc_pos.y = start_y + (finish_y - start_y) * Easing.easeInOutQuad(t, 0, 1, 1);
            content.transform.localPosition = loc_pos;
            yield return 0;
        }
    }

	public void StartScroll()
	{
        is_scrolling = false;
        start_scroll = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        start_pos = content.transform.localPosition;
        start_scroll.z = start_pos.z;
        is_press = true;
	}

    private void UpdateScroll()
    {
        last_mouse_pos = mouse_pos;
        mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 dif = mouse_pos - start_scroll;
        dif.z = 0;
        // если прошло токо 10 пикселов, то мы ещё не считаемся, что скроллим
        if (is_press && dif.sqrMagnitude > 100)
        {
            // A squared distance above 100 means more than 10 world units from the press point.
            is_scrolling = true;
        }

        if (is_press)
        {
            // The frame delta is scaled by 20·50 = 1000 and by frame time, e.g. 0.5 units in a
            // 0.02 s frame gives 10.
            velocity = (mouse_pos - last_mouse_pos) * 20 * Time.deltaTime * 50;

            dif.x = 0;
            dif.z = 0;
            Vector3 new_pos = start_pos + dif;

            // While dragging, the content may go up to 50 units past either bound.
            if (new_pos.y < min_y - 50)
                new_pos.y = min_y - 50;

            if (new_pos.y > max_y + 50)
                new_pos.y = max_y + 50;

            // скролим контент
            content.transform.localPosition = new_pos;
        }
        else
        {
            // Decays by 3% per frame, so the slowdown depends on frame rate.
            velocity *= 0.97f;
            velocity.x = 0;
            velocity.z = 0;
            content.transform.Translate(velocity * Time.deltaTime);

            Vector3 loc_pos = content.transform.localPosition;
            if (loc_pos.y <= min_y)
            {
                // Outside a bound, the overshoot shrinks by 5·dt per frame and coasting stops,
                // e.g. 40 below min_y at dt 0.02 moves it 4 back.
                loc_pos.y -= (loc_pos.y - min_y) * Time.deltaTime * 5;
                velocity = Vector3.zero;
            }
            if (loc_pos.y > max_y)
            {
                loc_pos.y -= (loc_pos.y - max_y) * Time.deltaTime * 5;
                velocity = Vector3.zero;
            }
            content.transform.localPosition = loc_pos;
        }
    }

	public void FinishScroll()
	{
        is_press = false;
        is_scrolling = false;
	}
}
