// Stand-in plumbing shared by the outside-service stand-ins (ads, store, social): a hidden runner that answers a call on a later frame, as a real service does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServiceStandIns
{
	internal class ServiceRunner : MonoBehaviour
	{
		static ServiceRunner runner;
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		static ServiceRunner()
		{
			EngineLoop.Resetting += queue.Clear;
		}

		// Runs the action on a frame after the current one.
		internal static void Later(Action action)
		{
			if (runner == null)
			{
				var go = new GameObject("ServiceRunner");
				go.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(go);
				runner = go.AddComponent<ServiceRunner>();
			}
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		void Update()
		{
			// Only what was asked on an earlier frame is due; what these actions ask in turn waits for a later one.
			int frame = Time.frameCount;
			var due = queue.FindAll(e => e.Key < frame);
			queue.RemoveAll(e => e.Key < frame);
			foreach (var e in due)
				e.Value();
		}
	}
}
