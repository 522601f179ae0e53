/*
 * Base class for workers; Work and Reset do nothing until a subclass overrides them.
 */
using UnityEngine;

public class OperateWorker : MonoBehaviour
{
    public virtual void Work(Transform ope)
    {

    }

    public virtual void Reset()
    {

    }
}
