// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): build scenes named by the host, loads at the end of the frame, sceneLoaded for the host to build a scene's objects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal sealed class SceneRec
	{
		internal string name;
		internal int buildIndex;
		internal bool loaded;
	}

	public struct Scene
	{
		readonly SceneRec m_Rec;
		internal Scene(SceneRec rec) { m_Rec = rec; }

		public string name => m_Rec?.name;
		public int buildIndex => m_Rec?.buildIndex ?? -1;
		public static bool operator ==(Scene a, Scene b) => a.m_Rec == b.m_Rec;
		public static bool operator !=(Scene a, Scene b) => a.m_Rec != b.m_Rec;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => m_Rec?.GetHashCode() ?? 0;
	}

	public static class SceneManager
	{
		// Raised after a load; GameObjects made inside it belong to that scene.
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static SceneRec s_Ddol, s_Active, s_Building;
		static readonly List<string> s_Build = new List<string>();
		static readonly List<SceneLoad> s_Queue = new List<SceneLoad>();
		static readonly List<SceneRec> s_Loaded = new List<SceneRec>();
		static bool s_EverLoaded;

		sealed class SceneLoad : AsyncOperation
		{
			internal int index;
			internal LoadSceneMode mode;
			internal bool sync;
			internal int frames;
		}

		static SceneManager() { Reset(); }

		internal static SceneRec SceneForNew => s_Building ?? s_Active;

		internal static void Reset()
		{
			sceneLoaded = null;
			s_Build.Clear();
			s_Queue.Clear();
			s_EverLoaded = false;
			s_Building = null;
			s_Ddol = new SceneRec { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
			s_Active = new SceneRec { name = "", buildIndex = -1, loaded = true };
			s_Loaded.Clear();
			s_Loaded.Add(s_Active);
		}

		// The first build scene names the starting scene until something is loaded.
		internal static void SetBuild(string[] names)
		{
			s_Build.Clear();
			s_Build.AddRange(names);
			if (!s_EverLoaded && names.Length > 0) { s_Active.name = names[0]; s_Active.buildIndex = 0; }
		}

		public static Scene GetActiveScene() => new Scene(s_Active);

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Request(s_Build.IndexOf(sceneName), sceneName, mode, true);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Request(sceneBuildIndex, "#" + sceneBuildIndex, mode, true);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Request(s_Build.IndexOf(sceneName), sceneName, mode, false);

		static AsyncOperation Request(int index, string what, LoadSceneMode mode, bool sync)
		{
			if (index < 0 || index >= s_Build.Count)
			{
				Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new SceneLoad { index = index, mode = mode, sync = sync };
			s_Queue.Add(op);
			return op;
		}

		// End of frame: LoadScene requests load now; async ones gain progress each frame and load in request order at 0.9.
		internal static void Process()
		{
			bool blocked = false;
			foreach (var op in s_Queue.ToArray())
			{
				if (!op.sync)
				{
					op.frames++;
					// Progress here is a fixed 0.3 per processed frame regardless of any loading
					// work, unlike Unity. For example, frames 1, 2 and 3 give 0.3, 0.6 and 0.9,
					// and the load runs on the third. A pending async request also holds back
					// every request queued after it.
					op.progress = Math.Min(0.9f, op.frames * 0.3f);
					if (blocked || op.frames < 3) { blocked = true; continue; }
				}
				s_Queue.Remove(op);
				Load(op);
			}
		}

		static void Load(SceneLoad op)
		{
			var rec = new SceneRec { name = s_Build[op.index], buildIndex = op.index, loaded = true };
			s_EverLoaded = true;
			if (op.mode == LoadSceneMode.Single)
			{
				foreach (var r in s_Loaded) r.loaded = false;
				s_Loaded.Clear();
				EngineLoop.DestroyScenes();
				s_Active = rec;
			}
			s_Loaded.Add(rec);
			op.progress = 1f;
			op.isDone = true;
			s_Building = rec;
			try { sceneLoaded?.Invoke(new Scene(rec), op.mode); }
			catch (Exception ex) { EngineLoop.Report(ex); }
			finally { s_Building = null; }
			EngineLoop.SendToAll("OnLevelWasLoaded", op.index, true);
		}
	}
}
