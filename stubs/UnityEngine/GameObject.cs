// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new();
		internal Transform tr;
		internal bool selfActive = true, asset, keep; // keep: DontDestroyOnLoad

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Transform()) { }
		public GameObject(string name, params Type[] components)
			: this(name, Array.IndexOf(components ?? Type.EmptyTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
		{
			foreach (var t in components ?? Type.EmptyTypes) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, Transform t)
		{
			this.name = name;
			asset = Engine.assetDepth > 0;
			t.go = this; tr = t; comps.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept here, while Unity only takes layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken and compared here, while Unity accepts only tags defined in the
		/// project and reports others as errors.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string t) => tag == t;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (tr.parentTransform is null || tr.parentTransform.go.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return null;
			if (type == typeof(RectTransform)) return tr as RectTransform ?? ToRect();
			foreach (var a in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { ((RequireComponent)a).m_Type0, ((RequireComponent)a).m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this; comps.Add(c); Engine.comps.Add(c);
			Cloner.Fill(c, 0);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		// Unity swaps the Transform for a RectTransform when one is added.
		RectTransform ToRect()
		{
			var r = new RectTransform { go = this, localPositionValue = tr.localPositionValue, localRotationValue = tr.localRotationValue, localScaleValue = tr.localScaleValue, parentTransform = tr.parentTransform };
			if (tr.parentTransform is not null) tr.parentTransform.kids[tr.parentTransform.kids.IndexOf(tr)] = r;
			foreach (var k in tr.kids) { k.parentTransform = r; r.kids.Add(k); }
			tr.destroyed = true;
			comps[0] = tr = r;
			return r;
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			foreach (var c in comps) if (c is T t) return t;
			foreach (var k in tr.kids)
			{
				var found = k.go.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (var t = tr; t is not null; t = t.parentTransform)
				if (includeInactive || t.go.activeInHierarchy)
					foreach (var c in t.go.comps) if (c is T found) return found;
			return default;
		}

		// Calls the parameterless method of that name on every component that has one.
		public void SendMessage(string methodName)
		{
			// A name that no component has does nothing here, while Unity's default options log an
			// error for a message with no receiver.
			foreach (var c in comps.ToArray()) Engine.Call(c, Engine.Named(c.GetType(), methodName));
		}
	}
}
