// Stand-in for the Unity engine's legacy animation (UnityEngine): clips of a length, states whose time runs at their speed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}
		internal AnimationState CopyFor(Animation a)
		{
			var s = (AnimationState)MemberwiseClone();
			s.owner = a;
			return s;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		AnimationClip defaultClip;
		List<AnimationState> states = new List<AnimationState>();

		// States are plain objects: a copied component (Instantiate) gets its own.
		List<AnimationState> States
		{
			get
			{
				if (states.Count > 0 && states[0].owner != this) states = states.ConvertAll(s => s.CopyFor(this));
				return states;
			}
		}

		public AnimationClip clip
		{
			get => defaultClip;
			set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] => States.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) States.Add(s = new AnimationState { owner = this, name = newName });
			s.clip = clip;
		}

		public bool isPlaying => States.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public bool Play() => defaultClip != null && Play(defaultClip.name);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[animation];
			if (s == null) return false;
			// The mode argument is ignored and every other state halts; in Unity, StopSameLayer
			// stops only states on the played state's layer.
			foreach (var o in States) if (o != s) Halt(o);
			// A state played backwards from its start begins at its end.
			if (!s.enabled && s.speed < 0f && s.time <= 0f) s.time = s.length;
			s.enabled = true;
			return true;
		}

		public void Stop(string name) { var s = this[name]; if (s != null) Halt(s); }
		static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; }

		public void Rewind() { foreach (var s in States) s.time = 0f; }

		public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();

		void OnEnable() { if (playAutomatically) Play(); }

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (var s in States)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				var w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
				if (w == WrapMode.Loop || w == WrapMode.PingPong) continue;
				bool atEnd = s.speed > 0f ? s.time >= s.length - 1e-5f : s.speed < 0f && s.time <= 1e-5f;
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else if (atEnd) Halt(s);
			}
		}
	}
}
