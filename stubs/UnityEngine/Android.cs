// Stand-in for Unity's Android bridge. The Java side (the channel's ad SDK classes and any other
// Java class) cannot be had here: each call is logged with its arguments and returns the default
// value of its type.
using System.Linq;

namespace UnityEngine
{
	public partial class AndroidJavaObject : System.IDisposable
	{
		private readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Log("new", args);
		}

		protected void Log(string method, object[] args)
		{
			Debug.Log("[Android] " + m_ClassName + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}

		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }
		public void Dispose() { }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Game Center is iOS only; nothing of it runs on this build.</summary>
	public partial class GameCenterPlatform { }
}
