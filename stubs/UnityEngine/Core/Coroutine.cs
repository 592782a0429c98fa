// Unity engine stand-in (core): Coroutine and the yield instructions, stepped by EngineLoop each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		object m_Wait;
		float m_WaitUntil;
		int m_LastFrame = -1;
		internal bool m_Done;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner };
			c.m_Stack.Push(routine);
			s_Running.Add(c);
			c.Step();
			return c;
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running)
				if (c.m_Owner == (object)owner) c.m_Done = true;
		}
		internal static void Clear() { s_Running.Clear(); }

		// Resumes every coroutine whose wait is over (once a frame).
		internal static void Tick()
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
				if (c.m_LastFrame == Time.frameCount) continue;
				if (c.Ready()) c.Step();
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		bool Ready()
		{
			switch (m_Wait)
			{
				case WaitForSeconds _: return Time.time >= m_WaitUntil;
				case Coroutine c: return c.m_Done;
				case WWW w: return w.isDone;
				case AsyncOperation op: return op.isDone;
				// Other yielded values, such as CustomYieldInstruction or WaitForEndOfFrame,
				// resume on the next frame here; Unity waits on keepWaiting or on the frame's end.
				default: return true;
			}
		}

		void Step()
		{
			m_LastFrame = Time.frameCount;
			m_Wait = null;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
				m_Wait = y;
				if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}
	}
}
