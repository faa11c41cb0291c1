// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed-equals-null, Destroy, Instantiate, find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string value) => objName = value;
		internal void NewIdentity() { id = ++nextId; destroyed = false; }
		public int GetInstanceID() => id;
		public override string ToString() => $"{name} ({GetType().FullName})";

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		// Destruction happens at the end of the frame.
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			// Here a child object marks its root, while Unity takes only root objects or their
			// components and warns for others.
			if (g is not null) g.transform.root.gameObject.keep = true;
		}

		// Components (or GameObjects) on active scene objects, never assets, in creation order.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (var g in Engine.objects)
			{
				if (g.destroyed || g.asset || !g.activeInHierarchy) continue;
				if (g is T gt) found.Add(gt);
				foreach (var c in g.comps) if (c is T t && !c.destroyed) found.Add(t);
			}
			found.Sort((a, b) => a.id.CompareTo(b.id));
			return found.ToArray();
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			Cloner.Instantiate(original, parent, true, position, rotation);

	}
}
