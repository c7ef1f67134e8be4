// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine): forwarding to the GameObject, enabled, Invoke and coroutines.
using System;
using System.Collections;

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

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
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
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		// Invokes run on scaled time, also while the behaviour is disabled or its object inactive; destroying it cancels them.
		public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

		// The first step runs at once; the coroutine stops when the object is deactivated or this is destroyed (disabling does not stop it).
		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);

		public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.m_Routine == routine);
		// Only coroutines started by name stop by name.
		public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.m_Method == methodName);
		public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);
	}
}
