// Stand-in for the Unity engine: object registry and lifecycle messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, ...) found by name on the runtime type and its base types, any access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Messages
	{
		public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit,
			OnTriggerEnter, OnTriggerExit, OnBecameInvisible;
	}

	internal static partial class Engine
	{
		internal static readonly List<GameObject> objects = new(); // creation order
		internal static readonly List<Component> comps = new();    // creation order, no Transforms
		static readonly List<Object> toDestroy = new();
		internal static int assetDepth;
		internal static bool loading; // scene builder running: Awake/OnEnable wait until it ends

		static readonly Dictionary<Type, Messages> cache = new();
		static readonly Dictionary<(Type, string), MethodInfo> named = new();

		internal static Messages MessagesOf(Type t)
		{
			if (cache.TryGetValue(t, out var m)) return m;
			var c = typeof(Collider);
			return cache[t] = new Messages
			{
				Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
				OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"), OnApplicationQuit = Find(t, "OnApplicationQuit"),
				OnTriggerEnter = Find(t, "OnTriggerEnter", c), OnTriggerExit = Find(t, "OnTriggerExit", c),
				OnBecameInvisible = Find(t, "OnBecameInvisible"),
			};
		}

		internal static MethodInfo Named(Type t, string name)
		{
			if (!named.TryGetValue((t, name), out var m)) named[(t, name)] = m = Find(t, name);
			return m;
		}

		static MethodInfo Find(Type t, string name, Type arg = null)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var mi in t.GetMethods(all))
				{
					if (mi.Name != name) continue;
					var ps = mi.GetParameters();
					if (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) return mi;
				}
			return null;
		}

		// Exceptions are logged and the game goes on, as in Unity. IEnumerator results run as coroutines.
		internal static void Call(Object target, MethodInfo m, object arg = null)
		{
			if (m == null) return;
			try
			{
				var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
				// Any message that returns IEnumerator runs as a coroutine here, Awake and Update
				// included. Unity logs an error for a coroutine Awake or Update.
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		// Awake (first time) then OnEnable, for a component whose object is active in a scene.
		internal static void Wake(Component c)
		{
			var g = c.go;
			if (g.asset || loading || c.destroyed || !g.activeInHierarchy) return;
			var m = MessagesOf(c.GetType());
			if (!c.awoken) { c.awoken = true; Call(c, m.Awake); }
			if (!c.destroyed && !c.enabledCalled && c.IsEnabled && g.activeInHierarchy) { c.enabledCalled = true; Call(c, m.OnEnable); }
		}

		static void Activate(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (c is not Transform) Wake(c);
			}
			foreach (var k in g.tr.kids.ToArray()) if (k.go.selfActive && g.activeInHierarchy) Activate(k.go);
		}

		static void Deactivate(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
				if (c.enabledCalled) { c.enabledCalled = false; Call(c, MessagesOf(c.GetType()).OnDisable); }
			StopCoroutines(co => co.owner.go == g);
			foreach (var k in g.tr.kids.ToArray()) if (k.go.selfActive) Deactivate(k.go);
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.selfActive == value) return;
			bool was = g.activeInHierarchy;
			g.selfActive = value;
			if (!g.destroyed) ParentChanged(g, was);
		}

		internal static void ParentChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(g); else Deactivate(g);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go is null || b.destroyed) return;
			if (b.on) Wake(b);
			else if (b.enabledCalled) { b.enabledCalled = false; Call(b, MessagesOf(b.GetType()).OnDisable); }
		}

		internal static void Destroy(Object o)
		{
			if (o is not null && !o.destroyed) toDestroy.Add(o);
		}

		// End-of-frame destruction, including objects destroyed by OnDestroy handlers.
		internal static void ProcessDestroys()
		{
			for (int i = 0; i < toDestroy.Count; i++) DestroyNow(toDestroy[i]);
			toDestroy.Clear();
		}

		// OnDisable then OnDestroy (only for components that were awake), then the object reads as null.
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			switch (o)
			{
				case GameObject g:
					if (g.activeInHierarchy) Deactivate(g);
					SendDestroy(g);
					g.tr.parentTransform?.kids.Remove(g.tr);
					MarkDestroyed(g);
					break;
				// A Transform is removed here like any other component. Unity refuses to destroy a
				// Transform and logs an error.
				case Component c:
					var m = MessagesOf(c.GetType());
					if (c.enabledCalled) { c.enabledCalled = false; Call(c, m.OnDisable); }
					StopCoroutines(co => co.owner == c);
					if (c.awoken) Call(c, m.OnDestroy);
					c.go.comps.Remove(c);
					c.destroyed = true;
					break;
				default:
					o.destroyed = true;
					break;
			}
		}

		static void SendDestroy(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c.awoken && !c.destroyed) Call(c, MessagesOf(c.GetType()).OnDestroy);
			foreach (var k in g.tr.kids.ToArray()) SendDestroy(k.go);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			StopCoroutines(co => co.owner.go == g);
			foreach (var k in g.tr.kids) MarkDestroyed(k.go);
		}

		// Destroys root objects that match (scene unload, quit, reset).
		internal static void DestroyRoots(Predicate<GameObject> which)
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.tr.parentTransform is null && which(g)) DestroyNow(g);
		}

		internal static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
		}

		static bool Live(Component c) => !c.destroyed && !c.go.asset && c.go.activeInHierarchy;

		internal static void StartPhase()
		{
			foreach (var c in comps.ToArray())
				if (!c.started && c.awoken && c.IsEnabled && Live(c)) { c.started = true; Call(c, MessagesOf(c.GetType()).Start); }
		}

		internal static void UpdatePhase()
		{
			foreach (var c in comps.ToArray())
			{
				var m = MessagesOf(c.GetType()).Update;
				if (m != null && c.started && c.IsEnabled && Live(c)) Call(c, m);
			}
		}

		internal static void ApplicationQuit()
		{
			foreach (var c in comps.ToArray()) if (c.awoken && Live(c)) Call(c, MessagesOf(c.GetType()).OnApplicationQuit);
		}

		// Sends a message with one argument to every component of the object that has it.
		internal static void Send(GameObject g, Func<Messages, MethodInfo> pick, object arg = null)
		{
			foreach (var c in g.comps.ToArray())
				if (!c.destroyed && !g.destroyed) Call(c, pick(MessagesOf(c.GetType())), arg);
		}

		internal static void Clear()
		{
			objects.Clear(); comps.Clear(); toDestroy.Clear(); routines.Clear();
			assetDepth = 0; loading = false;
		}
	}
}
