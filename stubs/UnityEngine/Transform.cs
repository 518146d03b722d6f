// Stand-in for UnityEngine.Transform (Unity 4.6): parent/children hierarchy, local and world position/rotation/scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform par;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 position { get { return par == null ? lp : par.TransformPoint(lp); } set { localPosition = par == null ? value : par.InverseTransformPoint(value); } }
		public Quaternion rotation { get { return par == null ? lr : par.rotation * lr; } set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.par) p = t.lr * Vector3.Scale(t.ls, p) + t.lp;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
		public void LookAt(Vector3 p, Vector3 worldUp) { Vector3 d = p - position; if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp); }
		public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }
		public void Rotate(Vector3 axis, float angle) { localRotation = lr * Quaternion.AngleAxis(angle, axis); }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			for (var t = p; t != null; t = t.par) if (t == this) return;
			Vector3 wp = position, sc = lossyScale; Quaternion wr = rotation;
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			go.ParentChanged();
		}
		public Transform root { get { return par == null ? this : par.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list, whereas Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
		public void SetSiblingIndex(int i) { if (par == null) return; par.children.Remove(this); par.children.Insert(Math.Max(0, Math.Min(i, par.children.Count)), this); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform FindChild(string n) { return Find(n); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }
	}
}
