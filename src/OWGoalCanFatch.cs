/*
 * On its first Work call, copies the configured canFatch flag onto the sibling GoalItem's canFetch
 * and then disables this component.
 */
using UnityEngine;

public class OWGoalCanFatch : OperateWorker
{
    public bool canFatch = true;

    private GoalItem goalItem;
    // Use this for initialization
    void Start()
    {
        this.goalItem = GetComponent<GoalItem>();
    }

    public override void Work(Transform ope)
    {
        goalItem.canFetch = this.canFatch;
        this.enabled = false;
    }
}
