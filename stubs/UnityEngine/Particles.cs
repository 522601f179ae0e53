// Stand-in for Unity's particle systems: play state and module settings are kept, computed from Time.time; no particle is simulated.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		internal bool loop = true, velocityOverLifetimeEnabled;
		internal float duration = 5f;
		internal MinMaxCurve gravityModifier, startSpeed = 5f;
		internal MinMaxGradient startColor = Color.white;
		/// <summary>
		/// Both start as NaN, so every system stays stopped until Play is called; in Unity a system
		/// with Play On Awake set, which is the default, starts playing by itself.
		/// </summary>
		float start = float.NaN, pausedAt = float.NaN;

		public MainModule main => new MainModule(this);
		public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

		// Live from Play until Stop, or, when not looping, for duration seconds of unpaused time.
		bool alive => !float.IsNaN(start) && (loop || (isPaused ? pausedAt : Time.time) < start + duration);
		public bool isPlaying => alive && !isPaused;
		public bool isPaused => !float.IsNaN(pausedAt);

		// As in Unity, Play, Stop and Pause act on the child systems too.
		public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.PlayOne(); }
		public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.start = p.pausedAt = float.NaN; }
		public void Pause() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (!p.isPaused) p.pausedAt = Time.time; }
		void PlayOne()
		{
			if (!alive) start = Time.time;
			else if (isPaused) start += Time.time - pausedAt;
			pausedAt = float.NaN;
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public bool loop { get => ps.loop; set => ps.loop = value; }
			public float duration { get => ps.duration; set => ps.duration = value; }
			public MinMaxCurve gravityModifier { get => ps.gravityModifier; set => ps.gravityModifier = value; }
			public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
			public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
		}

		public struct VelocityOverLifetimeModule
		{
			readonly ParticleSystem ps;
			internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get => ps.velocityOverLifetimeEnabled; set => ps.velocityOverLifetimeEnabled = value; }
		}

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}

	public sealed class ParticleSystemRenderer : Renderer { }
}
