// Stand-in for the Unity engine: cameras, renderers, sprites and sound, none of them drawn or heard (own code, not Unity's).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		double m_Until;

		public float volume { get; set; } = 1;

		// What it played last, for the screen.
		public AudioClip clip { get; private set; }

		// True for the clip's length in unscaled time.
		public bool isPlaying { get { return Engine.unscaledNow < m_Until; } }

		public void PlayOneShot(AudioClip clip)
		{
			this.clip = clip;
			m_Until = Engine.unscaledNow + clip.length;
		}
	}

	public class Material
	{
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; private set; } = new Material();

		// Each copied renderer has its own material.
		internal override Component CopyTo(GameObject target)
		{
			Renderer copy = (Renderer)base.CopyTo(target);
			copy.material = new Material { color = material.color, mainTextureScale = material.mainTextureScale };
			return copy;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5;
	}
}
