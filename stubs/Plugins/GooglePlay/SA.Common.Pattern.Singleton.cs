// Stand-in for SA.Common.Pattern.Singleton of the Android native Google Play plug-in: each of the
// plug-in's managers is one component, made on demand on a GameObject of its own that outlives
// scene loads.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_instance;

		/// <summary>
		/// The manager, made the first time it is asked for. A destroyed one is made anew: so is the
		/// one of an earlier start of the app once the host starts it again (UnityHost.Start), and the
		/// new start gets a manager with a new state, as a new process would.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = (T)FindObjectOfType(typeof(T));
					if (s_instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						s_instance = go.AddComponent<T>();
					}
				}
				return s_instance;
			}
		}
	}
}
