// Stand-in for the Unity player loop (UnityEngine): the host's frame runner and reset, the object registry, engine messages, invokes and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Raised first by Reset so other stand-ins can clear their static state.
		public static event Action Resetting;
		// Exceptions thrown by engine-called code; logged and swallowed as the engine does, kept here for a test to check.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static GameObject s_Constructing;
		static readonly List<Component> s_PendingStart = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeRec> s_Invokes = new List<InvokeRec>();
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), KeyValuePair<MethodInfo, Type>[]> s_Methods = new Dictionary<(Type, string), KeyValuePair<MethodInfo, Type>[]>();
		static readonly Dictionary<Type, TypeMsgs> s_Frame = new Dictionary<Type, TypeMsgs>();
		static readonly string[] FrameNames = { "FixedUpdate", "Update", "LateUpdate" };
		static string s_PrefsPath;
		const double Eps = 1e-5;

		class InvokeRec { internal MonoBehaviour mb; internal string name; internal double due; internal float rate; internal bool dead; }

		// PlayerPrefs file; setting it loads the file when it exists.
		public static string PrefsPath
		{
			get => s_PrefsPath;
			set { s_PrefsPath = value; PlayerPrefs.LoadFile(value); }
		}

		// The build's scene list: names in build-index order.
		public static void SetScenes(params string[] names) => SceneManager.SetBuild(names);

		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; i < count; i++) RunFrame(deltaTime);
		}

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			RunStarts();
			while (Time.NextFixedStep())
			{
				RunStarts();
				Broadcast(0);
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.s_InFixed = false;
			RunStarts();
			Broadcast(1);
			RunInvokes();
			RunCoroutines(false);
			AnimatorIK();
			Broadcast(2);
			RunCoroutines(true);
			RunDestroys();
			SceneManager.Process();
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
		}

		public static void Reset()
		{
			Resetting?.Invoke();
			for (int pass = 0; pass < 3; pass++)
				foreach (var go in s_Objects.ToArray())
					if (!go.m_Destroyed && (object)go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Components.Clear();
			s_PendingStart.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			Time.Reset();
			PlayerPrefs.DeleteAll();
			s_PrefsPath = null;
			SceneManager.Reset();
			Resources.s_Assets.Clear();
			Application.Reset();
			Exceptions.Clear();
		}

		// Sends OnApplicationQuit and writes PlayerPrefs.
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		internal static void SendToAll(string msg, object arg, bool hasArg)
		{
			foreach (var c in s_Components.ToArray())
				if (!c.m_Destroyed && c.m_GameObject.m_ActiveH) Send(c, msg, arg, hasArg);
		}

		// ---- components and messages

		internal static Component NewComponent(GameObject go, Type type)
		{
			var prev = s_Constructing;
			s_Constructing = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { s_Constructing = prev; }
			c.m_GameObject = go;
			c.m_Msgs = Frame(type);
			go.m_Components.Add(c);
			s_Components.Add(c);
			return c;
		}

		static bool Enabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

		internal static void Wake(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				s_PendingStart.Add(c);
				Send(c, "Awake");
			}
			if (!c.m_Destroyed && c.m_GameObject.m_ActiveH && !c.m_EnabledSent && Enabled(c))
			{
				c.m_EnabledSent = true;
				Send(c, "OnEnable");
			}
		}

		internal static void Sleep(Component c)
		{
			if (c.m_EnabledSent)
			{
				c.m_EnabledSent = false;
				Send(c, "OnDisable");
			}
			if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || !b.m_GameObject.m_ActiveH) return;
			if (b.m_Enabled) Wake(b);
			else if (b.m_EnabledSent)
			{
				b.m_EnabledSent = false;
				Send(b, "OnDisable");
			}
		}

		// Start for every awake component that is now enabled and active; those woken by a Start get theirs in the same call.
		static void RunStarts()
		{
			int started = 1;
			while (started > 0)
			{
				var list = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				started = 0;
				foreach (var c in list)
				{
					if (c.m_Destroyed) continue;
					if (!c.m_GameObject.m_ActiveH || !Enabled(c)) { s_PendingStart.Add(c); continue; }
					started++;
					c.m_Started = true;
					Send(c, "Start");
				}
			}
		}

		// Per type: its FixedUpdate, Update and LateUpdate methods (or null), and whether it is the Animator.
		internal sealed class TypeMsgs
		{
			internal MethodInfo[] frame;
			internal bool animator;
		}

		static TypeMsgs Frame(Type t)
		{
			if (!s_Frame.TryGetValue(t, out var ms))
				s_Frame[t] = ms = new TypeMsgs { frame = Array.ConvertAll(FrameNames, n => Pick(t, n, null, false)), animator = t.Name == "Animator" };
			return ms;
		}

		// Per-frame messages (0 FixedUpdate, 1 Update, 2 LateUpdate) to started, enabled components of active objects.
		static void Broadcast(int msg)
		{
			foreach (var c in s_Components.ToArray())
			{
				var m = c.m_Msgs.frame[msg];
				if (m != null && c.m_Started && !c.m_Destroyed && c.m_GameObject.m_ActiveH && Enabled(c)) Call(c, m, null, false);
			}
		}

		// OnAnimatorIK(0) to the components of objects that carry an enabled Animator.
		static void AnimatorIK()
		{
			// Each frame this sends OnAnimatorIK once, with layer 0, to every started, enabled
			// component beside an enabled Animator; Unity calls it only for layers whose IK Pass
			// is on, passing that layer's index.
			foreach (var c in s_Components.ToArray())
				if (c.m_Msgs.animator && !c.m_Destroyed && c.m_GameObject.m_ActiveH && Enabled(c))
					foreach (var o in c.m_GameObject.m_Components.ToArray())
						if (o.m_Started && !o.m_Destroyed && Enabled(o)) Send(o, "OnAnimatorIK", 0, true);
		}

		// Methods of that name with 0 or 1 parameter (and that parameter's type), private ones included, most derived class first; cached per type.
		static KeyValuePair<MethodInfo, Type>[] Methods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out var a)) return a;
			var l = new List<KeyValuePair<MethodInfo, Type>>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length <= 1)
						l.Add(new KeyValuePair<MethodInfo, Type>(m, ps.Length == 0 ? null : ps[0].ParameterType));
				}
			return s_Methods[(type, name)] = l.ToArray();
		}

		// The one-parameter form when an argument fits it, else the parameterless one.
		internal static MethodInfo Pick(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo zero = null;
			foreach (var kv in Methods(type, name))
			{
				Type p = kv.Value;
				if (p == null) { if (!hasArg) return kv.Key; zero = zero ?? kv.Key; }
				else if (hasArg && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg))) return kv.Key;
			}
			return zero;
		}

		internal static bool Send(Component c, string name) => Send(c, name, null, false);
		internal static bool Send(Component c, string name, object arg, bool hasArg)
		{
			var m = Pick(c.GetType(), name, arg, hasArg);
			if (m == null) return false;
			Call(c, m, arg, hasArg);
			return true;
		}

		static void Call(Component c, MethodInfo m, object arg, bool hasArg)
		{
			try
			{
				var r = m.Invoke(c, hasArg && m.GetParameters().Length == 1 ? new[] { arg } : null);
				// Any engine message that returns IEnumerator is run as a coroutine in this stub,
				// Update and the other per-frame messages included; Unity accepts this for
				// messages such as Start but reports an error for a coroutine Update.
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
		}

		internal static void Report(Exception ex)
		{
			Exceptions.Add(ex);
			Debug.LogException(ex);
		}

		// ---- invokes

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) =>
			s_Invokes.Add(new InvokeRec { mb = mb, name = name, due = Time.s_Time + time, rate = rate });

		internal static bool IsInvoking(MonoBehaviour mb, string name) =>
			s_Invokes.Exists(r => !r.dead && r.mb == mb && (name == null || r.name == name));

		static void RunInvokes()
		{
			for (int i = 0, n = s_Invokes.Count; i < n; i++)
			{
				var r = s_Invokes[i];
				if (r.dead) continue;
				if (r.mb == null) { r.dead = true; continue; }
				if (Time.s_Time + Eps < r.due) continue;
				if (r.rate > 0f) r.due += r.rate;
				else r.dead = true;
				if (!Send(r.mb, r.name)) Debug.LogError("Trying to Invoke method: " + r.mb.GetType().Name + "." + r.name + " couldn't be called.");
			}
			s_Invokes.RemoveAll(r => r.dead);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (!mb.m_GameObject.m_ActiveH)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = mb, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (var c in s_Coroutines)
				if (ReferenceEquals(c.m_Owner, mb) && which(c)) c.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			for (int i = 0; i < s_Coroutines.Count; i++)
			{
				var c = s_Coroutines[i];
				if (c.m_Done) continue;
				if (c.m_Owner == null || !c.m_Owner.m_GameObject.m_ActiveH) { c.m_Done = true; continue; }
				if (c.Ready(endOfFrame)) c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- destruction

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj != null) s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		static void RunDestroys()
		{
			while (true)
			{
				var due = s_Destroys.FindAll(e => e.Value <= Time.s_Time + Eps);
				if (due.Count == 0) return;
				s_Destroys.RemoveAll(e => e.Value <= Time.s_Time + Eps);
				foreach (var e in due) DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				Sleep(c);
				if (c.m_Awoken) Send(c, "OnDestroy");
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		// OnDisable to the whole hierarchy, then OnDestroy to what was awake, then it is gone.
		static void DestroyObject(GameObject go)
		{
			var all = new List<GameObject>();
			Subtree(go, all);
			foreach (var g in all) g.m_ActiveH = false;
			foreach (var g in all)
				foreach (var c in g.m_Components.ToArray()) Sleep(c);
			foreach (var g in all)
				foreach (var c in g.m_Components.ToArray())
					if (c.m_Awoken && !c.m_Destroyed) Send(c, "OnDestroy");
			foreach (var g in all)
			{
				g.m_Destroyed = true;
				foreach (var c in g.m_Components) c.m_Destroyed = true;
			}
			var t = go.transform;
			if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			t.m_Parent = null;
		}

		static void Subtree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (var t in go.transform.m_Children.ToArray()) Subtree(t.m_GameObject, all);
		}

		// Every object outside the DontDestroyOnLoad scene, at once (a single-mode scene load).
		internal static void DestroyScenes()
		{
			foreach (var go in s_Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && go.m_Scene != SceneManager.s_Ddol) DestroyNow(go);
		}
	}
}
