/*
 * Places core at start, eases it to finish over time seconds with an overshoot, then disables
 * itself; with time 0, t is infinite, clamps to 1, and core lands on finish at once.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    [SerializeField]
    private GameObject core;
    [SerializeField]
    private float time = 1;
    [SerializeField]
    private Vector3 start = Vector3.zero;
    [SerializeField]
    private Vector3 finish = Vector3.zero;

    private float timer = 0;

    void Start()
    {
        core.transform.localPosition = start;
    }

    void Update()
    {
        timer += Time.deltaTime;
        float t = timer / time;
        if (t > 1) t = 1;
        core.transform.localPosition = start + (finish - start) * Easing.EaseOutBack(t, 0, 1, 1, 1);
        if(t >= 1)
        {
            enabled = false;
        }
    }
}
