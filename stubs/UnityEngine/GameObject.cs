// Stand-in for Unity's GameObject: components, hierarchy activation, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true, isAsset, keep;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			if (inScene) EngineHost.roots.Add(this);
		}
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && !destroyed && (tr.parent == null ? !isAsset : tr.parent.gameObject.activeInHierarchy);
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool before = activeInHierarchy;
			selfActive = value;
			if (activeInHierarchy != before) EngineHost.Activate(this, value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
				return tr;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Cloner.SerializationDefaults(c);
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				mb.awoken = true;
				EngineHost.Call(mb, "Awake");
				if (mb.enabled && !mb.destroyed) EngineHost.Call(mb, "OnEnable");
			}
			return c;
		}

		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (c is T t) l.Add(t);
			foreach (Transform child in g.tr.children) Collect(child.gameObject, includeInactive, l);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && IsNull(o))) return c;
			}
			return default;
		}

		// Calls the method on every MonoBehaviour of this object, whatever its visibility.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.Call(mb, methodName, value);
		}

		/// <summary>
		/// Matches whole names only; Unity reads a name containing '/' as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.SceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
