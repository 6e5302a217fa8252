// The host's part of the stand-in engine: what Unity's player and the device do. Only example/ and
// the tests call it: it sets the data folder and the platform, loads a scene, advances frames, and
// sets what the device reports (touches, keys, axes, acceleration, joysticks, screen size).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class UnityHost
	{
		/// <summary>Exceptions the scripts threw (logged and survived, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Addresses Application.OpenURL was asked to open.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		public static bool HasQuit { get; private set; }

		/// <summary>Where Debug writes (standard output by default; null is silent).</summary>
		public static TextWriter Log
		{
			get { return Debug.s_Out; }
			set { Debug.s_Out = value; }
		}

		/// <summary>Starts the app anew: no objects, time at zero, PlayerPrefs read again from the data folder.</summary>
		public static void Start(string persistentDataPath, RuntimePlatform platform = RuntimePlatform.Android)
		{
			Runtime.Reset();
			Time.Reset();
			Input.s_Held.Clear();
			Input.s_Touches.Clear();
			Input.s_Axes.Clear();
			Input.s_Joysticks = new string[0];
			Input.acceleration = Vector3.zero;
			Exceptions.Clear();
			OpenedUrls.Clear();
			HasQuit = false;
			Application.s_DataPath = persistentDataPath;
			Application.s_Platform = platform;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Load();
		}

		/// <summary>Builds objects as a scene load does: Awake and OnEnable run once all of them exist.</summary>
		public static void Load(Action build) { Runtime.Load(build); }

		/// <summary>Makes a hierarchy a prefab: out of the scene, never woken, only copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				t.gameObject.m_IsAsset = true;
			return go;
		}

		/// <summary>Registers the builder of a scene that SceneManager.LoadScene can load by name.</summary>
		public static void RegisterScene(string name, Action build) { SceneManagement.SceneManager.s_Builders[name] = build; }

		/// <summary>Advances one frame of dt seconds of real time (scaled by Time.timeScale for the game).</summary>
		public static void Step(float dt) { Runtime.Step(dt); }

		/// <summary>Runs frames of 1/60 s for the given real time.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 0.0001f; t += 1f / 60f)
				Step(1f / 60f);
		}

		public static void Pause(bool paused) { Runtime.Broadcast("OnApplicationPause", paused); }

		/// <summary>Leaves as the app would: OnApplicationQuit, OnDisable, PlayerPrefs saved.</summary>
		public static void Quit()
		{
			if (HasQuit) return;
			HasQuit = true;
			Runtime.Broadcast("OnApplicationQuit", null);
			foreach (GameObject go in Runtime.s_Objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) Runtime.Deactivate(go);
			PlayerPrefs.Save();
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

		public static void SetAxis(string axis, float value) { Input.s_Axes[axis] = value; }

		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		public static void SetJoysticks(params string[] names) { Input.s_Joysticks = names; }

		/// <summary>Puts a finger down (or moves it) at a screen position.</summary>
		public static void Touch(int fingerId, Vector2 position)
		{
			int i = Input.s_Touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0)
			{
				Input.s_Touches.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
				return;
			}
			Touch touch = Input.s_Touches[i];
			touch.deltaPosition = position - touch.position;
			touch.phase = touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			touch.position = position;
			Input.s_Touches[i] = touch;
		}

		/// <summary>Lifts a finger: it reports Ended for one frame.</summary>
		public static void Release(int fingerId)
		{
			int i = Input.s_Touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) return;
			Touch touch = Input.s_Touches[i];
			touch.phase = TouchPhase.Ended;
			Input.s_Touches[i] = touch;
		}
	}
}
