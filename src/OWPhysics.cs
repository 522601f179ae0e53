/*
 * Keeps this object's collider and physics off from Start until Work is called by an operator
 * standing inside a box measured relative to this object. It then turns both on and disables
 * itself.
 */
using UnityEngine;

public class OWPhysics : OperateWorker
{
    public Vector2 leftBottom = Vector2.zero;
    public Vector2 rightTop = Vector2.one;

    private Collider2D col;
    private Rigidbody2D rigid;
    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider2D>();
        rigid = GetComponent<Rigidbody2D>();
        col.enabled = false;
        rigid.simulated = false;
    }

    public override void Work(Transform ope)
    {
        Vector3 dis = ope.position - transform.position;

        // Both bounds are inclusive. With the default box from (0,0) to (1,1), an operator 0.5
        // right of and 0.5 above this object qualifies; one to the left does not.
        if (dis.x <= rightTop.x && dis.x >= leftBottom.x && dis.y <= rightTop.y && dis.y >= leftBottom.y)
        {
            col.enabled = true;
            rigid.simulated = true;
            this.enabled = false;
        }
    }
}
