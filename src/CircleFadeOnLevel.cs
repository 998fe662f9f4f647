/*
 * Plays a level-intro sequence with a circular fade object. StartLevel closes the ladder at once,
 * centres the circle on it and shrinks it from scale 7 to 1. Timed Invoke calls then open the
 * ladder, slide the circle onto the hero, grow the circle back to 7 and start the next level
 * stack. Each move or scale runs as a 0.75 s coroutine with exponential ease-out. The hero
 * reference is taken from Hero.Instance only when one exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CircleFadeOnLevel : MonoBehaviour
{
    private Transform tr;

    //params
    private Ladder ladder;

    //links
    private Hero hero;

    private void Awake()
    {
        tr = transform;

        tr.localScale = Vector3.one * 10;
    }

    public void StartLevel(Ladder _ladder)
    {
        ladder = _ladder;

        if (Hero.Instance)
        {
            hero = Hero.Instance;
        }

        ladder.CloseLadderFast();

        SetPosition(ladder.gameObject);
        Show();

        // The delays add up as 0.5, 1.25, 2.0 and 2.0 s. Each 0.75 s gap equals a coroutine's
        // length, so each step starts after the previous animation ends, and hiding and Play start
        // together.
        float timer = 0.5f;
        Invoke("OpenLadder", timer);
        timer += 0.75f;
        Invoke("MoveToHero", timer);
        timer += 0.75f;
        Invoke("HideCircleFade", timer);
        timer += 0f;
        Invoke("Play", timer);
    }

    private void OpenLadder()
    {
        if (ladder == null)
            return;

        ladder.OpenLadder();
    }

    private void MoveToHero()
    {
        Move(hero.gameObject);
    }

    private void ShowHero()
    {
        Hero.Instance.Show();
    }

    private void HideCircleFade()
    {
        Hide();
    }

    private void Play()
    {
        Level.Instance.NextLevelStack();
    }

    public void SetPosition(GameObject target)
    {
        Vector3 v = tr.position;

        // Only x and y follow the target; the circle keeps its own z depth.
        v.x = target.transform.position.x;
        v.y = target.transform.position.y;

        tr.position = v;
    }

    public void Move(GameObject target)
    {
        StartCoroutine(Moving(target));
    }

    public void Show()
    {
        StartCoroutine(Scaling(7, 1, false));
    }

    public void Hide()
    {
        StartCoroutine(Scaling(1, 7, true));
    }

    private IEnumerator Moving(GameObject target)
    {
        float timer = 0;
        float time = 0.75f;

        Vector3 start = tr.position;
        Vector3 finish = target.transform.position;
        finish.z = start.z;

        while (timer < time)
        {
            timer += Time.deltaTime;
            // Clamping t at 1 makes the final frame land exactly on the finish value when
            // deltaTime overshoots.
            float t = Mathf.Min(timer / time, 1);

            tr.position = start + (finish - start) * Easing.EaseOutExpo(t, 0, 1, 1);

            yield return null;
        }
    }

    private IEnumerator Scaling(float start, float finish, bool hidding)
    {
        float timer = 0;
        float time = 0.75f;

        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);

            tr.localScale = Vector3.one * (start + (finish - start) * Easing.EaseOutExpo(t, 0, 1, 1));

            yield return null;
        }

        // Only the growing (hide) pass deactivates the object, after its last frame.
        if (hidding)
            gameObject.SetActive(false);
    }
}
