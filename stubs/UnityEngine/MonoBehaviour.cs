// Stand-in for UnityEngine.MonoBehaviour: coroutines (yield null, WaitForSeconds in scaled time,
// WaitForFixedUpdate, nested IEnumerators, StartCoroutine by name) and Invoke in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine, null);
			Runtime.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Runtime.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			Coroutine c = StartCoroutine(routine);
			if (c != null) c.m_Name = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.m_Done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Runtime.s_Coroutines)
				if (c.m_Owner == this && c.m_Root == routine) c.m_Done = true;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Runtime.s_Coroutines)
				if (c.m_Owner == this && c.m_Name == methodName) c.m_Done = true;
		}


		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Runtime.s_Invokes.Add(new Runtime.Invocation { owner = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() { Runtime.s_Invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Runtime.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking() { return Runtime.s_Invokes.Exists(i => i.owner == this); }

		public bool IsInvoking(string methodName) { return Runtime.s_Invokes.Exists(i => i.owner == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public partial class YieldInstruction { }

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// A plain AsyncOperation here is always done, and its progress is only ever 0 or 1, unlike
		/// Unity, which reports a real operation's state and fractional progress.
		/// </summary>
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}

	/// <summary>A running coroutine: a stack of iterators and what its top one waits for.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal string m_Name;
		internal bool m_Done;
		private object m_Wait;
		private float m_Until;
		private int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Name = name;
			m_Stack.Push(routine);
		}

		/// <summary>Whether the coroutine may go on in this phase of the frame.</summary>
		internal bool Ready(Runtime.Phase phase)
		{
			if (m_Done) return false;
			if (m_Wait is WaitForFixedUpdate) return phase == Runtime.Phase.Fixed;
			if (m_Wait is WaitForEndOfFrame) return phase == Runtime.Phase.EndOfFrame;
			if (phase != Runtime.Phase.Update || m_Frame == Time.frameCount) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_Until;
			Coroutine other = m_Wait as Coroutine;
			if (other != null) return other.m_Done;
			AsyncOperation op = m_Wait as AsyncOperation;
			if (op != null) return op.isDone;
			return true;
		}

		internal void Step()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { m_Stack.Push(nested); continue; }
				m_Wait = y;
				m_Frame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) m_Until = Time.time + w.m_Seconds;
				return;
			}
		}
	}
}
