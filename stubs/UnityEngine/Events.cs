// Stand-in for UnityEngine.Events: UnityEvent and UnityAction, the callbacks that buttons and
// sliders call. Runtime listeners are delegates; the listeners a scene or prefab wires in the
// inspector are persistent calls (an object and a method name), which Instantiate re-points at the
// copy as Unity does.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[System.Serializable]
	internal class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;

		public void Invoke()
		{
			if (m_Target == null) return;
			m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(m_Target, null);
		}
	}

	[System.Serializable]
	public partial class UnityEvent
	{
		private List<UnityAction> m_Calls = new List<UnityAction>();
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>What the inspector wires: a method without arguments on an object of the scene or prefab.</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName });
		}

		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }

		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				call.Invoke();
			foreach (UnityAction call in m_Calls.ToArray())
				call();
		}
	}

	[System.Serializable]
	public partial class UnityEvent<T0>
	{
		private List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Calls.ToArray())
				call(arg0);
		}
	}
}
