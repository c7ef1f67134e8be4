// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine): forwarding to the GameObject, enabled, Invoke and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_EnabledSent, m_Started;
		internal EngineLoop.TypeMsgs m_Msgs;

		// Components are made by GameObject.AddComponent, which names the owner before the constructor runs.
		public Component() { m_GameObject = EngineLoop.s_Constructing; }

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.tag == tag;

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => m_GameObject.BroadcastMessage(methodName, value);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_GameObject.m_ActiveH;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		// Invokes run on scaled time, also while the behaviour is disabled or its object inactive; destroying it cancels them.
		public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => EngineLoop.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);
		public bool IsInvoking() => EngineLoop.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

		// The first step runs at once; the coroutine stops when the object is deactivated or this is destroyed (disabling does not stop it).
		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.Pick(GetType(), methodName, value, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineLoop.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.m_Routine == routine);
		// Only coroutines started by name stop by name.
		public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.m_Method == methodName);
		public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);
	}
}
