/*
 * Adds movement to level objects. Move takes the next cell from the level's pathfinding and starts
 * a one-cell slide.
 */
using UnityEngine;

public class rUnit : rLevelObject 
{
    protected int life;

    protected override void Init()
    {
        base.Init();

        move_target_x = x;
        move_target_y = y;
    }

    public override void Step()
    {
        base.Step();
    }

    protected void Move()
    {
          
        if (!is_moving)
        {
            if (move_target_x != x ||move_target_y != y)
            {
                Vector2 next_cell = RogueLevel.instance.GetDirection(x, y, move_target_x, move_target_y);

                // The returned vector is used as a cell, so the step is its offset from the
                // current cell. At (4,3) with next_cell = (3,3), the unit moves by (-1,0).
                StartCoroutine(Moving((int)next_cell.x - x, (int)next_cell.y - y));
            }
        }
    }

    protected virtual void Attack(rUnit target)
    {
    }

    protected virtual void Hit()
    {
    }

    public virtual void Defeat()
    {
    }

    public override int GetResistance()
    {
        return 50;
    }
}
