/*
 * On every level turn, this unit aims at the hero's current cell. It attacks when side-adjacent
 * and otherwise takes one path step toward the hero. Init marks it as a monster, and the hero's
 * click checks that flag.
 */
using UnityEngine;

public class rMonster : rUnit 
{
    protected override void Init()
    {
        base.Init();

        is_monster = true;        
    }
	
    public override void Step()
    {

        if (RogueLevel.instance.rhero)
        {
            move_target_x = RogueLevel.instance.rhero.x;
            move_target_y = RogueLevel.instance.rhero.y;
        }

        rUnit target = FindTargetForAttack();
        // Attack and Move are exclusive within a turn, so a monster that is adjacent stays where
        // it is.
        if (target)
        {
            Attack(target);
        }
        else
        {
            Move();
        }

        base.Step();
    }

    private rUnit FindTargetForAttack()
    {
        if (RogueLevel.instance.rhero)
        {
            move_target_x = RogueLevel.instance.rhero.x;
            move_target_y = RogueLevel.instance.rhero.y;

            int dx = Mathf.Abs(move_target_x - x);
            int dy = Mathf.Abs(move_target_y - y);
            if ((dx == 1 && dy == 0) ||
                (dx == 0 && dy == 1))
            {
                return RogueLevel.instance.rhero;
            }
        }

        return null;
    }

    private bool IsCanAttack()
    {
        return false;
    }
}
