// What a scene file holds, built in code: objects, components and their serialized fields.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// Kept under an inactive holder, so it gets no messages until it is instantiated.
	public static GameObject Prefab(string name)
	{
		GameObject holder = GameObject.Find("Prefabs") ?? Obj("Prefabs");
		holder.SetActive(false);
		return Obj(name, holder.transform);
	}

	public static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo f = type.GetField(name, Fields);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}

	public static void Set(object target, string field, object value)
	{
		Field(target.GetType(), field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target.GetType(), field).GetValue(target);
	}

	// Fills every serialized scene reference still empty with a new child object, as a scene file
	// would hold one: a GameObject, a component on its own child, or one of each in an array.
	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || f.IsStatic || f.IsInitOnly || f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft.IsArray)
				{
					Object item = New(ft.GetElementType(), f.Name, c.transform);
					if (item == null) continue;
					Array a = Array.CreateInstance(ft.GetElementType(), 1);
					a.SetValue(item, 0);
					f.SetValue(c, a);
				}
				else
				{
					Object item = New(ft, f.Name, c.transform);
					if (item != null) f.SetValue(c, item);
				}
			}
		}
	}

	static Object New(Type type, string name, Transform parent)
	{
		if (type == typeof(GameObject)) return Obj(name, parent);
		if (type == typeof(Transform)) return Obj(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return Obj(name, parent).AddComponent(type);
		if (type == typeof(AudioClip)) return new AudioClip(name, 1f);
		if (type == typeof(Material)) return new Material((Shader)null) { name = name };
		return null;
	}
}
