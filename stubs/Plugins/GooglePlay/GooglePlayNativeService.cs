// Part of the stand-in for the Android native Google Play plug-in: its managers call into Java and
// the answers come back later, on the main thread. Here each answer is run on the next frame, in
// the manager's Update, in the order the calls were made.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class GooglePlayNativeService<T> : SA.Common.Pattern.Singleton<T> where T : MonoBehaviour
{
	private readonly List<Action> m_answers = new List<Action>();

	/// <summary>
	/// Runs the answer of a call on the next frame.
	/// </summary>
	protected void Answer(Action answer)
	{
		m_answers.Add(answer);
	}

	/// <summary>
	/// Null when the player is signed in and the back end can be reached, else why not.
	/// </summary>
	protected static string NotReady()
	{
		if (!GooglePlayConnection.Instance.IsAPIConnectedTelreNex)
			return "Not signed in";
		return GooglePlayGamesCloud.Unreachable();
	}

	/// <summary>
	/// Raises one of the plug-in's events, leaving out listeners that are components no longer in
	/// being: after a new start of the app (UnityHost.Start) those of the earlier start are destroyed
	/// without having unsubscribed, and a new process would not have them.
	/// </summary>
	protected static void Raise(Action action)
	{
		foreach (Delegate listener in action.GetInvocationList())
			if (!Gone(listener))
				((Action)listener)();
	}

	protected static void Raise<TArg>(Action<TArg> action, TArg arg)
	{
		foreach (Delegate listener in action.GetInvocationList())
			if (!Gone(listener))
				((Action<TArg>)listener)(arg);
	}

	private static bool Gone(Delegate listener)
	{
		Object target = listener.Target as Object;
		return !ReferenceEquals(target, null) && target == null;
	}

	private void Update()
	{
		// Answers queued while these run (a callback making another call) wait for the next frame.
		Action[] due = m_answers.ToArray();
		m_answers.Clear();
		foreach (Action answer in due)
		{
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
