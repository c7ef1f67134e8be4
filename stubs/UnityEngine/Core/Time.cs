// Stand-in for the Unity engine's Time (UnityEngine): clocks advanced by EngineLoop.RunFrame; inside a fixed step deltaTime and time are the fixed ones.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Real, s_Fixed;
		internal static float s_Delta, s_UnscaledDelta, s_FixedDelta = 0.02f, s_Scale = 1f;
		internal static int s_Frame;
		internal static bool s_InFixed;

		public static float time => (float)(s_InFixed ? s_Fixed : s_Time);
		public static float deltaTime => s_InFixed ? s_FixedDelta : s_Delta;
		public static float unscaledDeltaTime => s_UnscaledDelta;
		public static int frameCount => s_Frame;
		public static float timeScale { get => s_Scale; set => s_Scale = Math.Max(0f, value); }
		public static float fixedDeltaTime { get => s_FixedDelta; set => s_FixedDelta = Math.Max(1e-4f, value); }

		internal static void Advance(float dt)
		{
			s_Frame++;
			s_UnscaledDelta = dt;
			s_Delta = dt * s_Scale;
			s_Time += s_Delta;
			s_Real += dt;
		}

		// True while scaled time still owes a fixed step; advances fixedTime by one.
		internal static bool NextFixedStep()
		{
			if (s_Fixed + s_FixedDelta > s_Time + 1e-5) return false;
			s_Fixed += s_FixedDelta;
			s_InFixed = true;
			return true;
		}

		internal static void Reset()
		{
			s_Time = s_Real = s_Fixed = 0;
			s_Delta = s_UnscaledDelta = 0f;
			s_FixedDelta = 0.02f;
			s_Scale = 1f;
			s_Frame = 0;
			s_InFixed = false;
		}
	}
}
