// Stand-in for Unity's physics: no simulation. Colliders have bounds (box colliders from their
// centre and size, scaled by the transform), and the player loop raises trigger messages when the
// bounds of a rigidbody's collider meet another collider (see Runtime.Triggers).
namespace UnityEngine
{
	public partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size))); }
		}

		private static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}

	public partial struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public partial class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}
}

namespace UnityEngine
{
	/// <summary>The layers the host's project defines, by name.</summary>
	public partial struct LayerMask
	{
		internal static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PowerUp" };

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_Names, layerName); }
	}

	/// <summary>Editor drawing; nothing is drawn here.</summary>
	public static partial class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static partial class RectTransformUtility
	{
		/// <summary>Whether a screen point lies in the rectangle, taken at the transform's position and scale.</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Rect r = rect.rect;
			Vector3 s = rect.lossyScale;
			Vector3 p = rect.position;
			return screenPoint.x >= p.x + r.x * s.x && screenPoint.x <= p.x + r.xMax * s.x && screenPoint.y >= p.y + r.y * s.y && screenPoint.y <= p.y + r.yMax * s.y;
		}
	}
}
