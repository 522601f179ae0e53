/*
 * Extends SoundPlayer so that an effect restarts all its child particle systems when enabled. With
 * autoFinish set, it destroys itself once no particle system and no audio is still playing.
 */
using UnityEngine;

public class EffectPlayer : SoundPlayer
{
    private ParticleSystem[] particle;

    protected override void Awake()
    {
        base.Awake();

        particle = gameObject.GetComponentsInChildren<ParticleSystem>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        timer = Time.time;

        for(int i = 0; i < particle.Length; ++i)
        {
            particle[i].Play();
        }
    }

    protected override void Update()
    {
        if (autoFinish)
        {
            float cur = Time.time;
            // Checks run at most once per SoundPlayer.testTime seconds, timed from enabling or
            // from the previous check. The object survives while any particle system or the audio
            // source is playing.
            if (cur - timer >= SoundPlayer.testTime)
            {
                timer = cur;
                bool end = true;
                for (int i = 0; i < particle.Length; ++i)
                {
                    if(particle[i].isPlaying)
                    {
                        end = false;
                        break;
                    }
                }
                if(end && audiosource != null && audiosource.isPlaying)
                {
                    end = false;
                }
                if(end)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
