// Stand-in for Unity's AnimationCurve and Gradient: keys are kept and evaluated, nothing is animated.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Clamped before the first and after the last key; cubic Hermite between keys with flat tangents.
	public class AnimationCurve
	{
		readonly Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { k = (Keyframe[])keys.Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		public float Evaluate(float t)
		{
			if (k.Length == 0) return 0f;
			if (t <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
			{
				if (t > k[i].time) continue;
				Keyframe a = k[i - 1], b = k[i];
				float s = (t - a.time) / (b.time - a.time), s2 = s * s, s3 = s2 * s;
				return (2f * s3 - 3f * s2 + 1f) * a.value + (3f * s2 - 2f * s3) * b.value;
			}
			return k[k.Length - 1].value;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	// Blends linearly between keys; a new Gradient is white and opaque, as in Unity.
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public Color Evaluate(float t)
		{
			Color c = Pick(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, t);
			c.a = Pick(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0f, 0f, 0f, alphaKeys[i].alpha), t).a;
			return c;
		}
		static Color Pick(int n, Func<int, float> time, Func<int, Color> key, float t)
		{
			for (int i = 0; i < n; i++)
				if (t <= time(i)) return i == 0 ? key(0) : Color.Lerp(key(i - 1), key(i), (t - time(i - 1)) / (time(i) - time(i - 1)));
			return n > 0 ? key(n - 1) : Color.white;
		}
	}
}
