// Stand-in for the Unity engine's Object base (UnityEngine): identity, fake-null, Destroy, Instantiate and the scene-wide searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value; }
		public HideFlags hideFlags { get; set; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// A destroyed object compares equal to null, as the engine's objects do.
		static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && m_Destroyed;
		public override int GetHashCode() => m_Id;

		internal Object CloneAsset()
		{
			var c = (Object)MemberwiseClone();
			c.m_Id = ++s_NextId;
			c.m_Name = m_Name + "(Clone)";
			return c;
		}

		// Destroyed at the end of the frame (or t scaled seconds later).
		public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj, 0f);
		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For an object that is not a root, its whole root moves to the kept scene here. Unity
			// only logs a warning for such an object and keeps nothing.
			if (go != null) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.s_Ddol;
		}

		/// <summary>
		/// A null original fails here with a NullReferenceException from CloneAsset. Unity throws
		/// an ArgumentException saying the object to instantiate is null.
		/// </summary>
		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default, true);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, default, default, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation, true);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		// Searches cover components and GameObjects of active objects only.
		public static Object FindObjectOfType(Type type) { var l = Find(type, true); return l.Count > 0 ? l[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T), false).ConvertAll(o => (T)o).ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		static List<Object> Find(Type type, bool first)
		{
			var l = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (var go in EngineLoop.s_Objects)
				{
					if (go.m_Destroyed || !go.m_ActiveH) continue;
					l.Add(go);
					if (first) return l;
				}
			foreach (var c in EngineLoop.s_Components)
			{
				if (c.m_Destroyed || !c.m_GameObject.m_ActiveH || !type.IsInstanceOfType(c)) continue;
				l.Add(c);
				if (first) break;
			}
			return l;
		}
	}
}
