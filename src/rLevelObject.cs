/*
 * Base for everything placed on the grid. It holds the cell coordinates, the move target and flags
 * for blocking and for monsters. It also has a coroutine that slides the object one cell with
 * easing. Subclasses supply Init, Step, GetPositionZ and GetResistance.
 */
using UnityEngine;
using System.Collections;

public class rLevelObject : MonoBehaviour
{
    public string type;

    public int x;
    public int y;

    public bool is_block = false;
    public tk2dSprite sprite;

    public int move_target_x;
    public int move_target_y;

    public bool is_monster = false;

    protected bool is_moving = false;

    void Start()
    {
        move_target_x = x;
        move_target_y = y;

        Init();
    }

    void Update()
    {
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Cell coordinates change before the animation starts, so turns and lookups already see the
    /// destination. is_moving stays true for the 0.5 s slide, which stops Move from starting
    /// another.
    /// </summary>
    public IEnumerator Moving(int dx, int dy)
    {
        float timer = 0;
        float time = 0.5f;
        float z = this.transform.localPosition.z;
        is_moving = true;
        Vector3 st = RogueLevel.instance.MapToScreen(x, y);
        st.z = z;
        Vector3 fn = RogueLevel.instance.MapToScreen(x + dx, y + dy);
        fn.z = z;

        x += dx;
        y += dy;

        // Only an object named Hero starts a level turn when it begins a move.
        if (this.name=="Hero")
            if (RogueLevel.instance)
                RogueLevel.instance.Step();

        while (timer < time)
        {
            timer += Time.deltaTime;

            float t = Mathf.Min(timer / time, 1f);
            this.transform.localPosition = st + (fn - st) * Easing.EaseOutExpo(t, 0f, 1f, 1f);
            yield return null;
        }

        is_moving = false;
    }

    protected virtual void AfterMoving()
    {

    }

    public virtual void Step()
    {


    }

    public virtual float GetPositionZ()
    {
        return 0;
    }

    public virtual int GetResistance()
    {
        if (is_block)
            return -1;

        return 0;
    }
}
