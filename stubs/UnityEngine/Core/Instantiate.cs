// Stand-in for the Unity engine's Instantiate (UnityEngine): deep copy of a GameObject hierarchy with references inside it pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags mark what the engine copies

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_Deep = new Dictionary<Type, bool>();
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot, bool worldSpace)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Build(src, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			Transform t = root.transform, st = src.transform;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			else root.m_Scene = SceneManagement.SceneManager.SceneForNew;
			// The local scale is kept; position and rotation are either given, the original's world pose, or its local pose.
			if (hasPose) { t.position = pos; t.rotation = rot; }
			else if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
			root.UpdateActive();
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject Build(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.m_Active);
			go.tag = src.tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			go.hideFlags = src.hideFlags;
			Transform t = go.transform, st = src.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[src] = go;
			map[st] = t;
			foreach (var c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = EngineLoop.NewComponent(go, c.GetType());
			foreach (var ch in st.m_Children)
			{
				var cg = Build(ch.m_GameObject, map);
				cg.transform.m_Parent = t;
				t.m_Children.Add(cg.transform);
			}
			return go;
		}

		// Fields declared below the engine's own base classes; [NonSerialized] fields and delegates keep the copy's initial value.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			// Private fields without [SerializeField] are copied too, and classes not marked
			// [Serializable] stay shared with the original; Unity's Instantiate leaves both at the
			// copy's own values.
			foreach (var f in Fields(src.GetType()))
				f.SetValue(dst, Value(f.GetValue(src), map));
			if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
			dst.hideFlags = src.hideFlags;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var a)) return a;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Inst))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType)) l.Add(f);
			return s_Fields[type] = l.ToArray();
		}

		// Engine objects map to their copies; arrays, lists and [Serializable] classes outside System are copied deeply.
		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (t.IsValueType)
			{
				if (!Deep(t)) return v;
				object box = v;
				foreach (var f in Fields(t)) f.SetValue(box, Value(f.GetValue(v), map));
				return box;
			}
			// A class met twice maps to one copy, so shared references stay shared; Unity's
			// serializer gives each field its own copy.
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a && a.Rank == 1)
			{
				Type et = t.GetElementType();
				if (et.IsPrimitive || et.IsEnum || et.IsValueType && !Deep(et)) return map[v] = a.Clone();
				var na = Array.CreateInstance(et, a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(Value(e, map));
				return nl;
			}
			if (!Deep(t)) return v;
			object n = t.GetConstructor(Type.EmptyTypes) != null || t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			foreach (var f in Fields(t)) f.SetValue(n, Value(f.GetValue(v), map));
			return n;
		}

		// Classes marked [Serializable] (or deriving from one) outside System, and structs holding anything but plain numbers.
		static bool Deep(Type t)
		{
			if (s_Deep.TryGetValue(t, out bool d)) return d;
			s_Deep[t] = false;
			if (t.IsValueType)
			{
				foreach (var f in Fields(t))
					if (!(f.FieldType.IsPrimitive || f.FieldType.IsEnum) && (!f.FieldType.IsValueType || Deep(f.FieldType))) d = true;
			}
			else
				for (var b = t; b != null; b = b.BaseType)
					if ((b.Attributes & TypeAttributes.Serializable) != 0 && !(b.Namespace ?? "").StartsWith("System")) d = true;
			return s_Deep[t] = d;
		}
	}
}
