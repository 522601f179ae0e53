/*
 * Reacts to Work in one of two ways when a sibling ItemMover exists. It either enables that mover,
 * or, when startMover is false, disables it and slides this object along moveDir at speed units
 * per second in local space. Without an ItemMover, Work does nothing.
 */
using UnityEngine;

public class OWMover : OperateWorker
{
    public bool startMover = false;
    public Vector3 moveDir = Vector3.zero;
    public float speed = 1.0f;

    private ItemMover itemMover = null;

    bool startWork = false;
    // Use this for initialization
    void Start()
    {
        itemMover = GetComponent<ItemMover>();
    }

    public override void Work(Transform ope)
    {
        if (itemMover!=null)
        {
            itemMover.enabled = startMover;
            startWork = true;
        }
    }

    private void Update()
    {
        // Runs every frame after the first Work, with no stop condition.
        if(startWork && !startMover)
        {
            transform.localPosition += moveDir * (speed * Time.deltaTime);
        }
        
    }
}
