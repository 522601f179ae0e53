// Stand-in for Unity's Component, Behaviour, MonoBehaviour (messages, Invoke, coroutines) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy)
					EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<InvokeTimer> invokes = new List<InvokeTimer>();

		public void Invoke(string methodName, float time) => invokes.Add(new InvokeTimer { method = methodName, at = Time.time + time, rate = -1f });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new InvokeTimer { method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, stack = { routine } };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { routine.done = true; coroutines.Remove(routine); }
		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
	}

	internal class InvokeTimer { public string method; public float at, rate; }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly List<IEnumerator> stack = new List<IEnumerator>();
		internal float waitUntil;
		internal int frame;
		internal bool endOfFrame, done;
		internal Coroutine waitFor;

		// Runs the routine up to its next yield and records what it waits for.
		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack[stack.Count - 1];
				if (!top.MoveNext()) { stack.RemoveAt(stack.Count - 1); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Add(nested); continue; }
				frame = Time.frameCount;
				waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				endOfFrame = y is WaitForEndOfFrame;
				waitFor = y as Coroutine;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
		internal bool Ready => !done && !endOfFrame && Time.frameCount > frame && Time.time >= waitUntil && (waitFor == null || waitFor.done);
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the instance; Unity's CreateInstance also calls the new object's Awake
		/// and OnEnable, and this stub calls neither.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}
}
