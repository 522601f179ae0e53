// Stand-in for Unity's audio: clips have a length and sources a play state computed from Time.time; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		AudioClip() { }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	public sealed class AudioSource : Behaviour
	{
		float start = float.NaN;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		// Playing (a delayed start counts, as in Unity) until the clip's length has passed, unless it loops.
		public bool isPlaying => !float.IsNaN(start) && clip != null && isActiveAndEnabled && (loop || Time.time < start + clip.length);
		public void Play() => PlayDelayed(0f);
		public void PlayDelayed(float delay) { if (isActiveAndEnabled) start = Time.time + delay; }
		public void Stop() => start = float.NaN;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		// The snapshot most recently transitioned to.
		public static AudioMixerSnapshot last;
		public void TransitionTo(float timeToReach) => last = this;
	}
}
