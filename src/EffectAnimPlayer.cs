/*
 * Spawns a copy of the given object at this position, as a child of this object.
 */
using UnityEngine;

public class EffectAnimPlayer : MonoBehaviour
{
    public void Effect(Object obj)
    {
        Instantiate(obj, transform.position, Quaternion.identity, transform);
    }
}
