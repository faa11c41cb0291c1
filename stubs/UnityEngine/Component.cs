// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, enabledCalled, started;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		internal override string GetName() => go is null ? base.GetName() : go.name;
		internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }
		internal virtual bool IsEnabled => true;

		public bool CompareTag(string t) => go.CompareTag(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool on = true;
		public bool enabled { get => on; set { if (on != value) { on = value; Engine.EnabledChanged(this); } } }
		public bool isActiveAndEnabled => on && go is not null && go.activeInHierarchy;
		internal override bool IsEnabled => on;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield; fails (null) on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		/// <summary>
		/// Unity also has StopCoroutine overloads that take the IEnumerator or a method name; this
		/// stub stops a routine only by its Coroutine handle.
		/// </summary>
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
	}
}
