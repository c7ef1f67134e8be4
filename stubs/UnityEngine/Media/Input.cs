// Stand-in for the Unity engine's Screen, Input and KeyCode (UnityEngine): the host sets keys, buttons, mouse and screen size.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1920, height = 1080;
		static Screen() { EngineLoop.Resetting += () => { width = 1920; height = 1080; }; }
	}

	public static class Input
	{
		// Mouse button b is kept under key -1 - b. A change counts as down/up in the next frame
		// (Time.frameCount + 1: the host sets input between frames, the engine samples it as a frame starts).
		static readonly Dictionary<int, bool> held = new Dictionary<int, bool>();
		static readonly Dictionary<int, int> changed = new Dictionary<int, int>();
		public static Vector3 mousePosition;

		static Input() { EngineLoop.Resetting += () => { held.Clear(); changed.Clear(); mousePosition = Vector3.zero; }; }

		static bool Held(int k) => held.TryGetValue(k, out bool v) && v;
		static bool Edge(int k, bool down) => Held(k) == down && changed.TryGetValue(k, out int f) && f == Time.frameCount;
		static void Set(int k, bool down)
		{
			if (Held(k) == down) return;
			held[k] = down;
			changed[k] = Time.frameCount + 1;
		}

		// Host-facing setters.
		public static void SetKey(KeyCode key, bool down) => Set((int)key, down);
		public static void SetMouseButton(int button, bool down) => Set(-1 - button, down);

		public static bool GetKey(KeyCode key) => Held((int)key);
		public static bool GetKeyDown(KeyCode key) => Edge((int)key, true);
		public static bool GetKeyUp(KeyCode key) => Edge((int)key, false);
		public static bool GetMouseButton(int button) => Held(-1 - button);
		public static bool GetMouseButtonDown(int button) => Edge(-1 - button, true);
		public static bool GetMouseButtonUp(int button) => Edge(-1 - button, false);
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl
	}
}
