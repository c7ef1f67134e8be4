// Stand-in for the Standard Assets cross-platform input (UnityStandardAssets.CrossPlatformInput): named virtual axes that on-screen controls write and the game reads.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

		static CrossPlatformInputManager()
		{
			EngineLoop.Resetting += () => axes.Clear();
		}

		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			if (axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
			else axes.Add(axis.name, axis);
		}

		public static void UnRegisterVirtualAxis(string name)
		{
			axes.Remove(name);
		}

		// The registered virtual axis's value, 0 for an unknown name.
		public static float GetAxis(string name)
		{
			VirtualAxis axis;
			return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
		}

		public class VirtualAxis
		{
			public string name { get; private set; }
			float m_Value;

			public VirtualAxis(string name)
			{
				this.name = name;
			}

			public void Update(float value) { m_Value = value; }
			public float GetValue { get { return m_Value; } }

			public void Remove()
			{
				// Only this axis, not another one registered later under the same name.
				VirtualAxis current;
				if (axes.TryGetValue(name, out current) && current == this) UnRegisterVirtualAxis(name);
			}
		}
	}
}
