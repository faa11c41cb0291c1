// Stand-in for the Unity engine: serialization as Instantiate and AddComponent see it. Script types keep
// only Unity-serializable fields (public or [SerializeField]); engine stand-in types copy all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static T Instantiate<T>(T original, Transform parent, bool world, Vector3 pos, Quaternion rot) where T : Object
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var src = original as GameObject ?? (original as Component).gameObject;
			var pairs = new List<(Component, Component)>();
			var root = CloneTree(src, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			root.name = src.name + "(Clone)";
			if (parent is not null) root.tr.SetParent(parent, false);
			if (world) { root.tr.position = pos; root.tr.rotation = rot; }
			Engine.ParentChanged(root, false);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var st = src.tr;
			Transform t = st is RectTransform sr ? new RectTransform { sizeDelta = sr.sizeDelta } : new Transform();
			t.localPositionValue = st.localPositionValue; t.localRotationValue = st.localRotationValue; t.localScaleValue = st.localScaleValue;
			var g = new GameObject(src.name, t) { layer = src.layer, tag = src.tag, selfActive = src.selfActive };
			map[src] = g; map[st] = t;
			foreach (var c in src.comps)
			{
				if (c is Transform) continue;
				var n = (Component)New(c);
				n.NewIdentity();
				n.go = g; n.awoken = n.enabledCalled = n.started = false;
				if (n is Behaviour b) b.on = ((Behaviour)c).on;
				g.comps.Add(n); Engine.comps.Add(n);
				map[c] = n; pairs.Add((c, n));
			}
			foreach (var k in st.kids)
			{
				var kt = CloneTree(k.go, map, pairs).tr;
				kt.parentTransform = t; t.kids.Add(kt);
			}
			return g;
		}

		// Engine types: shallow copy then deep copy; script types: a fresh instance (field initialisers run).
		static object New(object o)
		{
			var t = o.GetType();
			if (t.Assembly == engine) return memberwise.Invoke(o, null);
			return Make(t);
		}

		static object Make(Type t) => t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		static bool Stop(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
			|| t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object) || t == null;

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); !Stop(t); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (t.Assembly == engine ? !f.IsLiteral : Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
		}

		// References to objects inside the copied tree point to the copies; others stay.
		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mo) ? mo : o;
			if (v is Delegate) return null;
			var t = v.GetType();
			// A struct is returned as a whole, so a reference inside a [Serializable] struct to an
			// object in the cloned tree still points at the original; Unity remaps such references
			// to the clone.
			if (t.IsValueType || v is string) return v;
			// Two fields that share one [Serializable] class instance, list or array get one
			// shared copy here; Unity's serializer stores such objects inline, so in its clone
			// each field gets its own instance.
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var x in (IList)v) nl.Add(Copy(x, map));
				return nl;
			}
			if (t.Assembly != engine && !SerializableClass(t)) return v;
			var n = New(v);
			map[v] = n;
			CopyFields(v, n, map);
			return n;
		}

		static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType);

		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsArray) return false;
			var e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (e != null) return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && CanSerialize(e);
			return t.Assembly == engine || SerializableClass(t) || t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool SerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
			&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

		// As Unity's serializer does, null serialized Lists, arrays, UnityEvents and [Serializable] class instances are created, recursively.
		internal static void Fill(object o, int depth)
		{
			for (var t = o.GetType(); !Stop(t); t = t.BaseType)
			{
				if (t.Assembly == engine) continue;
				foreach (var f in t.GetFields(Fields))
				{
					var ft = f.FieldType;
					if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || !Serialized(f)) continue;
					var v = f.GetValue(o);
					if (v == null)
					{
						v = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Make(ft);
						f.SetValue(o, v);
					}
					if (depth < 7 && !(v is IList) && ft.Assembly != engine) Fill(v, depth + 1);
				}
			}
		}
	}
}
