/*
 * Plays one random clip from audios when enabled. If autoFinish is set, it destroys its GameObject
 * once the source falls silent.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
	public static string globalSound;
	public bool autoPlay = true;
	public bool autoFinish = true;
	public AudioClip[] audios;

	protected AudioSource audiosource;

	protected float globalSoundTimer;
	protected float globalSoundDuration = 0.3f;
	public static float testTime = 0.5f;
	protected float timer;
	
	protected virtual void Awake()
	{
		audiosource = gameObject.GetComponent<AudioSource>();
	}

	protected virtual void OnEnable()
	{
		if(autoPlay)
		{
			Play();
		}
	}

	public void Play()
	{
		if(audiosource != null)
		{
			if(!audiosource.isPlaying && audios.Length > 0)
			{
				audiosource.clip = audios[Random.Range(0, audios.Length)];
				if(audiosource.clip != null)
				{
					// Skips playing within 0.3 seconds of this component's previous attempt. The
					// stamp below updates even when a play is skipped, and because it starts at 0,
					// a call in the first 0.3 seconds of game time is skipped.
					if(Time.time - globalSoundTimer >= globalSoundDuration)
					{
						audiosource.Play();
						globalSound = audiosource.clip.name;
					}
				}
				globalSoundTimer = Time.time;
			}
		}
	}

	// Update is called once per frame
	protected virtual void Update () 
	{
		if(audiosource != null)
		{
			float curTime = Time.time;
			if(curTime - timer >= testTime)
			{
				timer = curTime;
				// This is checked every testTime seconds, a value shared by all instances. A clip
				// skipped above leaves the source silent, so the object is destroyed at the next
				// check.
				if(!audiosource.isPlaying && autoFinish)
				{
					GameObject.Destroy(gameObject);
				}
			}
		}
	}
}
