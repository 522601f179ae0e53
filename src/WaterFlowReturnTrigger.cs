/*
 * Sends any metaball particle that enters this 2D trigger back to its spawner; other colliders are
 * ignored.
 */
using UnityEngine;

public class WaterFlowReturnTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        MetaballParticleClass metaballParticleClass = other.GetComponent<MetaballParticleClass>();
        if (metaballParticleClass != null)
        {
            metaballParticleClass.ReturnToSpawner();
        }
    }
}
