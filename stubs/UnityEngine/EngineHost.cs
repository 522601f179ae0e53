// Stand-in for the Unity player loop: the host side (frames, prefabs, Resources, scenes) that the engine runs for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
		internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
		internal static readonly List<Action> scenes = new List<Action>();
		internal static int pendingScene = -1;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// Host side: empties the world and the clock, for a fresh start in the same process.
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear(); pendingDestroy.Clear(); resources.Clear(); scenes.Clear(); pendingScene = -1;
			Time.Reset(); Input.Reset(); Random.Reset();
		}

		// Host side: an object built while inactive becomes a prefab asset, out of the scene, optionally under a Resources path.
		public static GameObject MakePrefab(GameObject go, string resourcesPath = null)
		{
			if (go.transform.parent != null) go.transform.SetParent(null, true);
			roots.Remove(go);
			go.isAsset = true;
			go.selfActive = true;
			if (resourcesPath != null) resources[resourcesPath] = go;
			return go;
		}

		// Host side: registers a scene builder; its index is the scene's build index.
		public static int RegisterScene(Action build) { scenes.Add(build); return scenes.Count - 1; }

		// Host side: one frame of the player loop, dt seconds of unscaled time.
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			for (int guard = 0; guard < 100; guard++)
			{
				var toStart = Behaviours().FindAll(b => !b.started && b.enabled);
				if (toStart.Count == 0) break;
				foreach (MonoBehaviour mb in toStart)
					if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
					{
						mb.started = true;
						if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
					}
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			// A coroutine started by an Invoke waits for the next frame, so one list serves both phases.
			List<MonoBehaviour> all = AllBehaviours();
			foreach (MonoBehaviour mb in all)
				foreach (InvokeTimer t in mb.invokes.ToArray())
					if (t.at <= Time.time && !mb.destroyed && mb.invokes.Contains(t))
					{
						if (t.rate > 0f) t.at += t.rate; else mb.invokes.Remove(t);
						Call(mb, t.method);
					}
			foreach (MonoBehaviour mb in all)
				foreach (Coroutine c in mb.coroutines.ToArray()) if (c.Ready) c.Step();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in AllBehaviours())
				foreach (Coroutine c in mb.coroutines.ToArray()) if (c.endOfFrame && !c.done) { c.endOfFrame = false; c.Step(); }
			foreach (var d in pendingDestroy.ToArray())
				if (d.at <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadSceneNow(s); }
			Input.EndFrame();
		}

		internal static void LoadSceneNow(int index)
		{
			foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			Time.timeSinceLevelLoad = 0f;
			scenes[index]();
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			var stack = new List<GameObject>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Add(roots[i]);
			while (stack.Count > 0)
			{
				GameObject g = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				if (g.destroyed) continue;
				yield return g;
				for (int i = g.tr.children.Count - 1; i >= 0; i--) stack.Add(g.tr.children[i].go);
			}
		}
		static List<MonoBehaviour> Behaviours(bool activeOnly = true)
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects())
				if (!activeOnly || g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}
		static List<MonoBehaviour> AllBehaviours() => Behaviours(false);

		// Awake/OnEnable or OnDisable for every behaviour of an object and its active children.
		internal static void Activate(GameObject g, bool active)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (active)
					{
						if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
						if (mb.enabled && g.activeInHierarchy) Call(mb, "OnEnable");
					}
					else
					{
						if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
				}
			foreach (Transform child in g.tr.children.ToArray())
				if (child.go.selfActive) Activate(child.go, active);
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Activate(g, false);
				Transform p = g.tr.parent;
				if (p != null) p.children.Remove(g.tr); else roots.Remove(g);
				MarkDestroyed(g);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.enabled && mb.awoken && c.go.activeInHierarchy) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void MarkDestroyed(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDestroy"); mb.StopAllCoroutines(); }
			foreach (Transform child in g.tr.children.ToArray()) MarkDestroyed(child.go);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
		}

		// Calls a message method by name on a behaviour, whatever its visibility; an exception is logged, as the engine does.
		internal static object Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name, arg != null) ?? (arg == null ? null : Find(mb.GetType(), name, false));
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		static MethodInfo Find(Type type, string name, bool oneArg)
		{
			if (methods.TryGetValue((type, name, oneArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (oneArg ? 1 : 0)) { found = m; break; }
			return methods[(type, name, oneArg)] = found;
		}
	}
}
