// Stands in for Unity's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A running coroutine, as StopCoroutine takes it.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;
		internal int m_YieldFrame;
		internal float m_ResumeAt;
		internal Coroutine() { }
	}

	/// <summary>Waits that many seconds of scaled time (Time.time).</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	/// <summary>Waits that many seconds of unscaled time (Time.unscaledTime, stepped by the host).</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		float m_Until = -1;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0) m_Until = Time.unscaledTime + waitTime;
				bool wait = Time.unscaledTime + 1e-5f < m_Until;
				if (!wait) m_Until = -1;
				return wait;
			}
		}
	}

	/// <summary>The scheduler: a coroutine runs at once up to its first yield, then resumes in the
	/// coroutine phase of a later frame (after Updates).
	/// A yielded IEnumerator runs nested; the outer one goes on when it ends.</summary>
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Resume(co);
			return co;
		}

		internal static void Stop(Coroutine co) => co.m_Done = true;
		internal static void StopAllOf(GameObject go)
		{
			foreach (Coroutine co in s_Running) if (co.m_Owner.m_GameObject == go) co.m_Done = true;
		}
		internal static void Clear()
		{
			foreach (Coroutine co in s_Running) co.m_Done = true;
			s_Running.Clear();
		}

		internal static void Run()
		{
			int n = s_Running.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = s_Running[i];
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (co.m_YieldFrame >= Time.frameCount) continue;   // yielded this frame: not before the next
				if (co.m_Wait is WaitForSeconds && Time.time + 1e-5f < co.m_ResumeAt) continue;
				Resume(co);
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		static void Resume(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.m_Done = true; Engine.Report(e); return; }
				if (co.m_Done) return;                   // stopped from inside
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_YieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
		}
	}
}
