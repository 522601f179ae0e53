/*
 * Plays a burst of trails, particles and sound for time seconds, then stops emitting. It
 * deactivates its own GameObject once the particles and sound have finished.
 */
using UnityEngine;

public class SkillBuffWorkEffect : MonoBehaviour
{
	public float time = 1.0f;
	private TrailRenderer[] trails;
	private ParticleSystem[] particles;
	private AudioSource sound;

	protected float timer;

	private void Awake()
	{
		trails = GetComponentsInChildren<TrailRenderer>();
		particles = GetComponentsInChildren<ParticleSystem>();
		sound = GetComponentInChildren<AudioSource>();
	}

	private void Update()
	{
		if(timer > 0)
		{
			timer -= Time.deltaTime;
			if(timer <= 0.0f)
			{
				Stop();
			}
		}
		else
		{
			// With no AudioSource, only the particles decide; trails are never checked. Before any
			// Play the timer is zero, so an idle object deactivates on its first frame.
			bool end = true;
			if(sound != null)
			{
				end = !sound.isPlaying;
			}
			for(int i = 0; i < particles.Length; ++i)
			{
				if(particles[i].isPlaying)
				{
					end = false;
					break;
				}
			}
			if(end)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public void Play()
	{
		timer = time;
		for(int i = 0; i < trails.Length; ++i)
		{
			trails[i].emitting = true;
		}
		for(int i = 0; i < particles.Length; ++i)
		{
			particles[i].Play();
		}
		if(sound != null)
		{
			sound.Play();
		}
	}

	public void Stop()
	{
		for(int i = 0; i < trails.Length; ++i)
		{
			trails[i].emitting = false;
		}
		for(int i = 0; i < particles.Length; ++i)
		{
			particles[i].Stop();
		}
		// Only a looping sound is cut here; a one-shot clip plays to its end.
		if(sound != null && sound.loop)
		{
			sound.Stop();
		}
	}
}
