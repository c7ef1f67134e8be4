// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners are called in the order added; one added during Invoke is called from the next Invoke.
	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Calls.Add(call);
		public void Invoke()
		{
			foreach (var c in m_Calls.ToArray()) c();
		}
	}
}
