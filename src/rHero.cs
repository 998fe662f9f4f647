/*
 * The player's unit. A floor click sets the cell it walks to, and Update keeps calling Move, so it
 * steps toward that cell one tile at a time. Clicking a monster on a side-adjacent cell removes
 * that monster at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class rHero : rUnit
{
	// Use this for initialization
	void Start ()
    {
        move_target_x = x;
        move_target_y = y;
    }

    public void MouseDown(int _x, int _y)
    {
        move_target_x = _x;
        move_target_y = _y;

        rUnit target = null;
        // If several monsters share the cell, the last one found becomes the target.
        List<rLevelObject> lolist = RogueLevel.instance.GetLevelObjects(_x, _y);
        foreach (rLevelObject lo in lolist)
        {
            if (lo.is_monster)
            {
                target = lo.GetComponent<rUnit>();
            }
        }
        if (target != null)
        {
            int dx = Mathf.Abs(target.x - x);
            int dy = Mathf.Abs(target.y - y);
            // Only the four side neighbours count. A diagonal gives dx = dy = 1 and is rejected.
            if ((dx == 1 && dy == 0) ||
                (dx == 0 && dy == 1))
            {
                Attack(target);
            }
        }
    }

    void Update()
    {
        Move();
    }

    protected override void AfterMoving()
    {
        RogueLevel.instance.Step();
    }

    public override void Step()
    {
        base.Step();
    }

    protected override void Attack(rUnit target)
    {
        RogueLevel.instance.DeleteLevelObject(target);
    }

    public override int GetResistance()
    {
        return 100;
    }
}
