// Stand-in for Unity's Transform and RectTransform: the hierarchy and real position, rotation and scale math.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform p;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = Norm(value); }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? Norm(value) : Quaternion.Inverse(p.rotation) * Norm(value); }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up
		{
			get => rotation * Vector3.up;
			set
			{
				// the rotation that turns the world up onto the value, about z for 2D directions
				Vector3 to = value.normalized, axis = Vector3.Cross(Vector3.up, to);
				float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(Vector3.up, to)) * Mathf.Rad2Deg;
				rotation = axis.sqrMagnitude < 1e-12f ? (angle > 90f ? Quaternion.AngleAxis(180f, Vector3.forward) : Quaternion.identity) : Quaternion.AngleAxis(angle, axis.normalized);
			}
		}
		public Transform parent { get => p; set => SetParent(value, true); }
		public Transform root => p == null ? this : p.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 x = lp + lr * Vector3.Scale(ls, v);
			return p == null ? x : p.TransformPoint(x);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 x = Quaternion.Inverse(lr) * ((p == null ? w : p.InverseTransformPoint(w)) - lp);
			return new Vector3(Div(x.x, ls.x), Div(x.y, ls.y), Div(x.z, ls.z));
		}
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == p) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = go.activeInHierarchy;
			if (p != null) p.children.Remove(this); else EngineHost.roots.Remove(go);
			if (parent != null) Attach(parent); else { p = null; EngineHost.roots.Add(go); }
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (go.activeInHierarchy != before) EngineHost.Activate(go, !before);
		}
		internal void Attach(Transform parent) { p = parent; parent.children.Add(this); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}

		// AddComponent<RectTransform> swaps the object's Transform for a RectTransform in place.
		internal void ReplaceWith(Transform n)
		{
			n.go = go; n.lp = lp; n.lr = lr; n.ls = ls; n.p = p; n.children = children;
			if (p != null) p.children[p.children.IndexOf(this)] = n;
			foreach (Transform c in children) c.p = n;
			go.components[go.components.IndexOf(this)] = n;
			go.tr = n;
			destroyed = true;
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		static Quaternion Norm(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// These are plain stored values that move or size nothing, whereas in Unity setting
		/// anchoredPosition changes the local position.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
	}
}
