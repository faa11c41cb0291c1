// Stand-in for the Unity engine: Transform hierarchy and pose, RectTransform screen layout, Rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> kids = new();
		// World origin of a root's parent space (screen centre for root RectTransforms).
		internal virtual Vector3 RootOffset => Vector3.zero;

		public Transform parent { get => p; set => SetParent(value); }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, p)) return;
			for (var t = parent; t is not null; t = t.p) if (t == this) return;
			var (wp, wr, ws) = (position, rotation, lossyScale);
			bool was = go.activeInHierarchy;
			var oldRoot = root.go;
			p?.kids.Remove(this);
			p = parent;
			parent?.kids.Add(this);
			if (parent is null) go.keep = oldRoot.keep;
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				localScale = parent is null ? ws : Div(ws, parent.lossyScale);
			}
			Engine.ParentChanged(go, was);
		}

		public Transform root { get { var t = this; while (t.p is not null) t = t.p; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position
		{
			get => p is null ? lp + RootOffset : p.TransformPoint(lp);
			set => lp = p is null ? value - RootOffset : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p is null ? lr : p.rotation * lr;
			set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 v)
		{
			var local = lp + lr * Vector3.Scale(ls, v);
			return p is null ? local + RootOffset : p.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			var inParent = p is null ? v - RootOffset : p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(lr) * (inParent - lp), ls);
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
	}

	// Screen-pixel layout: anchoredPosition is the rect centre relative to the parent rect centre (a root's parent is
	// the screen), sizeDelta its size; a zero sizeDelta covers the parent.
	public sealed class RectTransform : Transform
	{
		internal override Vector3 RootOffset => (Vector3)(EngineHost.ScreenSize / 2);
		public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
		public Vector2 sizeDelta { get; set; }
		// In screen pixels (unlike Unity's pivot-relative rect).
		public Rect rect
		{
			get
			{
				var s = sizeDelta;
				if (s.x == 0 && s.y == 0) s = p is RectTransform pr ? pr.rect.size : EngineHost.ScreenSize;
				Vector2 c = position;
				return new Rect(c.x - s.x / 2, c.y - s.y / 2, s.x, s.y);
			}
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center => new(x + width / 2, y + height / 2);
		public Vector2 size => new(width, height);
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
	}
}
