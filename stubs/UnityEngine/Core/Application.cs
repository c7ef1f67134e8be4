// Stand-in for the Unity engine's Application, Resources and Debug (UnityEngine): device state the host sets, assets the host registers, log to the console.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// Android unless the host says otherwise.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// No browser here: the address is written to the console.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static string loadedLevelName => SceneManager.GetActiveScene().name;

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// The host registers what a Resources folder would hold (prefabs kept under an inactive holder, textures, ...).
		public static void Register(string path, Object asset) => s_Assets[path] = asset;
		public static Object Load(string path) => s_Assets.TryGetValue(path, out var o) && o != null ? o : null;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
	}
}
