// Stand-in for the Unity engine's GameObject (UnityEngine): components, activation with its messages, tags, searches and SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_ActiveH;
		internal SceneRec m_Scene;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { UpdateActive(); }

		// Made without messages; the caller activates it (Instantiate builds copies this way).
		internal GameObject(string name, bool active)
		{
			this.name = name;
			m_Active = active;
			m_Scene = SceneManager.SceneForNew;
			EngineLoop.s_Objects.Add(this);
			m_Transform = (Transform)EngineLoop.NewComponent(this, typeof(Transform));
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is taken as a tag here, and CompareTag only compares strings. Unity throws
		/// when an undefined tag is assigned and logs an error when one is compared.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool CompareTag(string tag) => this.tag == tag;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_ActiveH;
		[Obsolete("Use activeSelf or activeInHierarchy.")] public bool active { get => m_ActiveH; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			UpdateActive();
		}

		// Recomputes activeInHierarchy below this object and sends Awake/OnEnable or OnDisable where it changed.
		internal void UpdateActive()
		{
			var p = m_Transform.m_Parent;
			bool now = m_Active && !m_Destroyed && ((object)p == null || p.m_GameObject.m_ActiveH);
			if (now == m_ActiveH) return;
			var list = new List<GameObject>();
			Mark(list, now);
			foreach (var g in list)
				foreach (var c in g.m_Components.ToArray())
				{
					if (c.m_Destroyed) continue;
					if (!now) EngineLoop.Sleep(c);
					else if (g.m_ActiveH) EngineLoop.Wake(c);
				}
		}

		void Mark(List<GameObject> list, bool now)
		{
			m_ActiveH = now;
			list.Add(this);
			foreach (var t in m_Transform.m_Children)
			{
				var g = t.m_GameObject;
				bool c = now && g.m_Active;
				if (c != g.m_ActiveH) g.Mark(list, c);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent is added here. Unity adds each of the
			// up to three types the attribute names.
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = EngineLoop.NewComponent(this, componentType);
			if (m_ActiveH) EngineLoop.Wake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => m_Components.FindAll(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => Cast<T>(GetComponents(typeof(T)));

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var l = new List<Component>();
			Collect(type, includeInactive, l, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var l = new List<Component>();
			Collect(type, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));

		// Depth first, this object first; inactive objects only when asked.
		bool Collect(Type type, bool inactive, List<Component> l, bool first)
		{
			if (!inactive && !m_ActiveH) return false;
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					l.Add(c);
					if (first) return true;
				}
			foreach (var t in m_Transform.m_Children)
				if (t.m_GameObject.Collect(type, inactive, l, first) && first) return true;
			return false;
		}

		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; (object)t != null; t = t.m_Parent)
				if (t.m_GameObject.m_ActiveH)
				{
					var c = t.m_GameObject.GetComponent(type);
					if ((object)c != null) return c;
				}
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

		static T[] Cast<T>(Component[] a)
		{
			var r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		// Calls the named method (private too, with 0 or 1 parameter) on every component of this active object.
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Message(methodName, value, true, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Message(methodName, null, false, options);

		void Message(string name, object value, bool hasValue, SendMessageOptions options)
		{
			var targets = m_ActiveH ? m_Components.ToArray() : new Component[0];
			bool got = false;
			foreach (var c in targets)
				if (!c.m_Destroyed && EngineLoop.Send(c, name, value, hasValue)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// By name or "a/b" path, active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var go in EngineLoop.s_Objects)
			{
				if (go.m_Destroyed || !go.m_ActiveH || go.name != parts[0]) continue;
				if (parts.Length == 1 && (!name.StartsWith("/") || (object)go.m_Transform.m_Parent == null)) return go;
				if (parts.Length == 2 && (object)go.m_Transform.m_Parent == null)
				{
					var t = go.m_Transform.Find(parts[1]);
					if (t != null && t.m_GameObject.m_ActiveH) return t.m_GameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			var a = FindGameObjectsWithTag(tag);
			return a.Length > 0 ? a[0] : null;
		}
		/// <summary>
		/// A tag that no object carries gives an empty array here, even when the tag is not
		/// defined. Unity throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineLoop.s_Objects.FindAll(g => !g.m_Destroyed && g.m_ActiveH && g.tag == tag).ToArray();
	}
}
