// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine): Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	// Scaled time: it stalls while the time scale is 0.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSecondsRealtime(float time) { m_Seconds = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Scene loads report progress and isDone over a few frames (see SceneManager).
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Scaled, Realtime, EndOfFrame, Routine, Async }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done;
		Wait m_Wait;
		int m_Frame;
		double m_Until;
		Coroutine m_Child;
		AsyncOperation m_Op;

		internal Coroutine() { }

		// Runs the routine to its next yield and notes what it waits for.
		internal void Step()
		{
			object y;
			try
			{
				if (!m_Routine.MoveNext()) { m_Done = true; return; }
				y = m_Routine.Current;
			}
			catch (Exception ex)
			{
				m_Done = true;
				EngineLoop.Report(ex);
				return;
			}
			m_Frame = Time.frameCount;
			m_Wait = Wait.Frame;
			switch (y)
			{
				case WaitForSeconds w: m_Wait = Wait.Scaled; m_Until = Time.s_Time + w.m_Seconds; break;
				case WaitForSecondsRealtime r: m_Wait = Wait.Realtime; m_Until = Time.s_Real + r.m_Seconds; break;
				case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; break;
				case Coroutine c: m_Wait = Wait.Routine; m_Child = c; break;
				case IEnumerator e:
					m_Child = m_Owner.StartCoroutine(e);
					if (m_Child != null) m_Wait = Wait.Routine;
					break;
				case AsyncOperation op: m_Wait = Wait.Async; m_Op = op; break;
			}
		}

		// Time waits resume on a later frame, end-of-frame waits only in the end-of-frame pass.
		internal bool Ready(bool endOfFrame)
		{
			if (m_Wait == Wait.EndOfFrame || endOfFrame) return m_Wait == Wait.EndOfFrame && endOfFrame;
			switch (m_Wait)
			{
				case Wait.Scaled: return Time.frameCount > m_Frame && Time.s_Time + 1e-5 >= m_Until;
				case Wait.Realtime: return Time.frameCount > m_Frame && Time.s_Real + 1e-5 >= m_Until;
				case Wait.Routine: return m_Child.m_Done;
				case Wait.Async: return m_Op.isDone;
				default: return Time.frameCount > m_Frame;
			}
		}
	}
}
