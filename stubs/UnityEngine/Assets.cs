// Stand-ins for Unity's asset types. There is no art here: an asset is a named, blank object.
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width;
		public int height;
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }
	}

	public partial class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>
		/// The rect and pivot are ignored in this stub, unlike Unity, which uses them for the
		/// sprite's area and pivot point.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
	}

	public partial class Font : Object { }

	public partial class TextAsset : Object
	{
		private string m_Text;

		public TextAsset(string text) { m_Text = text; }

		public string text { get { return m_Text; } }
	}

	public static partial class Resources
	{
		public static Object GetBuiltinResource(System.Type type, string path)
		{
			Object asset = (Object)System.Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}
}
