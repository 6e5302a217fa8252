// Stand-in for UnityEngine.Input: it reports what the host says the device reports (UnityHost sets
// touches, keys, the mouse, axes, acceleration and joysticks). Key and button presses are edges that
// last one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public partial struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public float pressure;
		public float maximumPossiblePressure;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
		JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339
	}

	public static partial class Input
	{
		internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static List<Touch> s_Touches = new List<Touch>();
		internal static string[] s_Joysticks = new string[0];

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		public static bool touchPressureSupported { get { return false; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static int touchCount { get { return s_Touches.Count; } }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		/// <summary>
		/// An axis name the host never set returns 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in the input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// The raw value is the stored axis rounded half to even, so 0.4 gives 0 and 0.6 gives 1,
		/// unlike Unity, where GetAxisRaw only skips smoothing and an analog stick keeps its
		/// fraction.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return Mathf.Round(GetAxis(axisName)); }

		public static string[] GetJoystickNames() { return s_Joysticks.ToArray(); }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && s_Held.Add(key)) s_Down.Add(key);
			if (!down && s_Held.Remove(key)) s_Up.Add(key);
		}

		/// <summary>After a frame: edges end, a began touch stays as stationary and an ended one lifts.</summary>
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_Touches = s_Touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToList();
		}
	}
}
