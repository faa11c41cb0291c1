// Stand-in for the Unity engine: Transform hierarchy and pose, RectTransform screen layout, Rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue, localScaleValue = Vector3.one;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Transform parentTransform;
		internal readonly List<Transform> kids = new();
		// World origin of a root's parent space (screen centre for root RectTransforms).
		internal virtual Vector3 RootOffset => Vector3.zero;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentTransform)) return;
			for (var t = parent; t is not null; t = t.parentTransform) if (t == this) return;
			var (wp, wr, ws) = (position, rotation, lossyScale);
			bool was = go.activeInHierarchy;
			var oldRoot = root.go;
			parentTransform?.kids.Remove(this);
			parentTransform = parent;
			parent?.kids.Add(this);
			if (parent is null) go.keep = oldRoot.keep;
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				localScale = parent is null ? ws : Div(ws, parent.lossyScale);
			}
			Engine.ParentChanged(go, was);
		}

		public Transform root { get { var t = this; while (t.parentTransform is not null) t = t.parentTransform; return t; } }
		public int childCount => kids.Count;
		/// <summary>
		/// An out-of-range index throws the list's ArgumentOutOfRangeException in this stub, where
		/// Unity throws a UnityException reporting the child out of bounds.
		/// </summary>
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }

		public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
		public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
		public Vector3 position
		{
			get => parentTransform is null ? localPositionValue + RootOffset : parentTransform.TransformPoint(localPositionValue);
			set => localPositionValue = parentTransform is null ? value - RootOffset : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTransform is null ? localRotationValue : parentTransform.rotation * localRotationValue;
			set => localRotationValue = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Scales are multiplied up the chain component by component and rotation is ignored; Unity
		/// derives lossyScale from the world rotation-and-scale matrix, so the two differ under a
		/// rotated parent with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale => parentTransform is null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 v)
		{
			var local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, v);
			return parentTransform is null ? local + RootOffset : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			var inParent = parentTransform is null ? v - RootOffset : parentTransform.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue), localScaleValue);
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
	}

	// Screen-pixel layout: anchoredPosition is the rect centre relative to the parent rect centre (a root's parent is
	// the screen), sizeDelta its size; a zero sizeDelta covers the parent.
	public sealed class RectTransform : Transform
	{
		internal override Vector3 RootOffset => (Vector3)(EngineHost.ScreenSize / 2);
		public Vector2 anchoredPosition { get => localPositionValue; set => localPositionValue = new Vector3(value.x, value.y, localPositionValue.z); }
		public Vector2 sizeDelta { get; set; }
		// In screen pixels (unlike Unity's pivot-relative rect).
		public Rect rect
		{
			get
			{
				var s = sizeDelta;
				if (s.x == 0 && s.y == 0) s = parentTransform is RectTransform pr ? pr.rect.size : EngineHost.ScreenSize;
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
