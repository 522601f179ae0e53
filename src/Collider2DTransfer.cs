/*
 * Passes OnCollisionEnter2D to the handler in trans, so another object can react to this
 * collider's hits.
 */
using UnityEngine;

public class Collider2DTransfer : MonoBehaviour
{
    public delegate void OnCollisionTransfer(Collision2D collision);

    public OnCollisionTransfer trans;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(trans != null)
        {
            trans(collision);
        }
    }
}
