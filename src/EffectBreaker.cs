/*
 * When a kinematic ItemMover enters this trigger, the trigger disables itself and lets its child
 * particles fall away without looping. It plays its sound, makes the mover a dynamic body spun by
 * a random torque, and starts the mover's next item tracing the player.
 */
using UnityEngine;

public class EffectBreaker : MonoBehaviour
{
    public float breakTouqueMin = 10;
    public float breakTouqueMax = 100;

    private void OnTriggerEnter2D(Collider2D other)
    {
        ItemMover mover = other.gameObject.GetComponent<ItemMover>();
        if (mover != null && mover.rigid.bodyType == RigidbodyType2D.Kinematic)
        {
            GetComponent<Collider2D>().enabled = false;

            ParticleSystem[] pSets = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pSets.Length; ++i)
            {
                ParticleSystem.MainModule m = pSets[i].main;
                m.gravityModifier = 0.1f;
                m.startSpeed = 1;
                m.loop = false;

                ParticleSystem.VelocityOverLifetimeModule o = pSets[i].velocityOverLifetime;
                o.enabled = false;
            }

            AudioSource audio = GetComponent<AudioSource>();
            if (audio)
            {
                audio.Play();
            }
            // The switch to Dynamic comes before AddTorque, because kinematic bodies ignore
            // forces.
            mover.rigid.bodyType = RigidbodyType2D.Dynamic;
            mover.rigid.AddTorque(Random.Range(breakTouqueMin, breakTouqueMax));

            if(mover.next != null)
            {
                mover.next.StartMove = true;
                mover.next.tracePlayer = true;
                mover.next.traceRot = true;
                mover.next.Reset();
                mover.next.ResetT();
            }
        }
    }
}
