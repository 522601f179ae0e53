// Stand-in for Unity's serializer as Instantiate uses it: copies serialized fields and remaps references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
		{
			var pairs = new List<(Component from, Component to)>();
			GameObject go = CloneObject(src, null, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			return go;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags, selfActive = src.selfActive };
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			pairs.Add((src.transform, go.transform));
			if (parent != null) go.transform.Attach(parent);
			foreach (Transform child in src.transform.children) CloneObject(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;
		static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

		static bool Serialized(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
			&& !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.FieldType.IsInterface
			&& (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>));

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			if (from is Transform t)
			{
				var n = (Transform)to;
				n.lp = t.lp; n.lr = t.lr; n.ls = t.ls;
				if (t is RectTransform r) { var nr = (RectTransform)n; nr.anchoredPosition = r.anchoredPosition; nr.sizeDelta = r.sizeDelta; }
				return;
			}
			for (Type type = from.GetType(); !IsBase(type); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(Fields))
					if (IsEngineType(type) ? !IsEvent(f.FieldType) : Serialized(f))
						f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static bool IsEvent(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.Name.StartsWith("UnityEvent") || typeof(Delegate).IsAssignableFrom(t)) return true;
			return false;
		}

		// A value as the serializer would hand it to the clone.
		static object Copy(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var l = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in list) l.Add(Copy(e, map));
					return l;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
			// A class without [Serializable] comes back unchanged here, so a serialized field of
			// that type ends up pointing at the original's object; Unity does not serialize such a
			// field, and the clone keeps whatever its own constructor set.
			if (t.IsPrimitive || t.IsEnum || IsEngineType(t) || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (Serialized(f)) f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}

		// After AddComponent, serialized arrays, lists and strings left null become empty, as Unity's serializer leaves them.
		internal static void SerializationDefaults(Component c)
		{
			for (Type type = c.GetType(); !IsBase(type) && !IsEngineType(type); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(Fields))
					if (Serialized(f) && f.GetValue(c) == null)
					{
						Type ft = f.FieldType;
						if (ft == typeof(string)) f.SetValue(c, "");
						else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
						else if (ft.IsGenericType) f.SetValue(c, Activator.CreateInstance(ft));
					}
		}
	}
}
