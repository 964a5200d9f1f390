// Plain stand-ins for the engine's sprites, renderers and 2D colliders (UnityEngine 4.x API): not the real engine.
// Nothing is drawn; the only physics is the trigger contacts of Triggers.cs.
namespace UnityEngine
{
	/// <summary>A texture that holds no pixels.</summary>
	public class Texture2D : Object
	{
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
		}

		/// <summary>Nothing is drawn here, so there is nothing to read.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		/// <summary>A blank capture: no bytes.</summary>
		public byte[] EncodeToJPG()
		{
			return new byte[0];
		}
	}

	/// <summary>A sprite; placeholders from Resources.Load have an empty texture rect.</summary>
	public class Sprite : Object
	{
		public Rect textureRect { get; private set; }

		internal Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { textureRect = rect, name = texture.name };
		}
	}

	/// <summary>A renderer: a component with an enabled flag (it is not a Behaviour in the engine).</summary>
	public class Renderer : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Trigger contacts between box colliders send OnTriggerEnter2D (Triggers); no other physics runs.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}
}
