// Stand-ins for Unity's Time, Debug, Application, Screen and the inspector attributes. Time runs on
// the frames the host steps, not on the wall clock; Debug writes to standard output.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Time
	{
		private static float s_Time, s_FrameTime, s_DeltaTime, s_FrameDeltaTime;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Gives the stepped unscaled time in this stub, unlike Unity, which reads the real clock
		/// since the player started.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			s_FrameDeltaTime = dt * timeScale;
			s_FrameTime += s_FrameDeltaTime;
			EndFixed();
		}

		internal static void BeginFixed()
		{
			fixedTime += fixedDeltaTime;
			s_Time = fixedTime;
			s_DeltaTime = fixedDeltaTime;
		}

		internal static void EndFixed()
		{
			s_Time = s_FrameTime;
			s_DeltaTime = s_FrameDeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_FrameTime = s_DeltaTime = s_FrameDeltaTime = 0f;
			unscaledDeltaTime = unscaledTime = fixedTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static partial class Debug
	{
		internal static TextWriter s_Out = Console.Out;

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is dropped in this stub, whereas Unity uses it to link the message to
		/// that object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }

		public static void LogException(Exception exception)
		{
			// Unlike Unity, this stub also records the exception in UnityHost.Exceptions before
			// printing it.
			UnityHost.Exceptions.Add(exception);
			Write("Exception: ", exception);
		}

		private static void Write(string prefix, object message)
		{
			if (s_Out == null) return;
			lock (s_Out) s_Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage { English = 10, Chinese = 6, ChineseSimplified = 40, ChineseTraditional = 41, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static partial class Application
	{
		internal static string s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		internal static RuntimePlatform s_Platform = RuntimePlatform.Android;

		public static string persistentDataPath { get { return s_DataPath; } }
		public static RuntimePlatform platform { get { return s_Platform; } }
		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false in edit mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string version = "1.0";
		public static string identifier = "com.game.racer";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// Only logs the URL and records it in UnityHost.OpenedUrls; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); UnityHost.OpenedUrls.Add(url); }

		public static void Quit() { UnityHost.Quit(); }
	}

	public partial struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static partial class Screen
	{
		internal static int s_Width = 1920, s_Height = 1080;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi = 320f;
		/// <summary>
		/// refreshRate is fixed at 60 in this stub, whereas Unity reports the display's real rate.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed partial class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The text is discarded in this stub; Unity's HeaderAttribute keeps it in its header
		/// field, as TooltipAttribute and RangeAttribute keep tooltip, min and max.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
