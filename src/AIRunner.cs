/*
 * Steers an AI character toward the goal that GoalMgr reports as nearest to it, once per AI tick.
 */
using UnityEngine;

public class AIRunner : AIBase
{
    public float reachDist = 0.5f;

    protected override void AIUpdate()
    {
        Vector3 pos = transform.position;
        GoalItem goal = GoalMgr.goalMgr.NearestGoal(pos);
        if (goal)
        {
            Vector3 goalPos = goal.transform.position;
            // Within reachDist on x, both horizontal flags clear. With reachDist 0.5, a goal 0.3
            // to the right gives no move.
            if(goalPos.x > pos.x + reachDist)
            {
                moveLeft = false;
                moveRight = true;
            }
            else if (goalPos.x < pos.x - reachDist)
            {
                moveLeft = true;
                moveRight = false;
            }
            else
            {
                moveLeft = false;
                moveRight = false;
            }
        }

        // While touching ground or water, up toggles: a set flag is cleared, and a clear flag is
        // set only when vertical velocity is positive.
        if (npc.touch || npc.touchWater)
        {
            if (!moveUp)
            {
                if (npc.GetVelocity().y > 0)
                {
                    moveUp = true;
                }
            }
            else
            {
                moveUp = false;
            }
        }
    }
}
