// Stand-ins for Unity's rendering, audio and canvas components. Nothing is drawn or heard: the
// components keep the values the scripts set and report them back.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public partial class Canvas : Behaviour
	{
	}

	public partial class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public partial class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				// This returns the Camera of the first object tagged MainCamera, without checking
				// whether that Camera is enabled. Unity's Camera.main gives the first enabled
				// Camera with that tag.
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		/// <summary>No mesh here: a unit box at the object's position and scale.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public partial class MeshRenderer : Renderer { }

	public static partial class RenderSettings
	{
		public static float fogEndDistance = 300f;
		public static Color fogColor = Color.gray;
	}

	public partial class AudioClip : Object
	{
		public float length = 1f;
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		private bool m_Playing;

		/// <summary>
		/// Since time never advances here, this stays true until Stop or Pause. Unity turns it
		/// false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return m_Playing && enabled && gameObject.activeInHierarchy; } }
		public void Play() { m_Playing = clip != null; time = 0f; }
		public void Stop() { m_Playing = false; time = 0f; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
	}

	public partial class ParticleSystem : Component
	{
		public partial struct MinMaxCurve
		{
			public float constant;
			public AnimationCurve curve;
			public MinMaxCurve(float constant) { this.constant = constant; curve = null; }
			public MinMaxCurve(float multiplier, AnimationCurve curve) { constant = multiplier; this.curve = curve; }
		}

		public partial struct EmissionModule
		{
			internal ParticleSystem m_System;
			public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
		}

		public partial struct SizeOverLifetimeModule
		{
			internal ParticleSystem m_System;
			public MinMaxCurve size { get { return m_System.m_Size; } set { m_System.m_Size = value; } }
		}

		internal MinMaxCurve m_Rate, m_Size;
		private bool m_Playing;
		public Color startColor = Color.white;

		public bool isPlaying { get { return m_Playing; } }
		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
		public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule { m_System = this }; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
	}

	public static partial class Handheld
	{
		public static int VibrateCount;
		public static void Vibrate() { VibrateCount++; }
	}
}
