// Stand-in for the Unity engine: asset holders (Sprite, AudioClip, Texture, Font, TextAsset, ...), Camera, AudioSource, BoxCollider2D.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public sealed class Sprite : Object
	{
		public int width, height;
	}

	public sealed class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}

	public sealed class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() => text;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Texture mainTexture { get; set; }
	}

	public class Camera : Behaviour
	{
		float PixelSize => 2f / Screen.height;
		/// <summary>
		/// Maps each pixel to 2/800 world units from the screen centre, ignoring z and the camera's
		/// settings, unlike Unity's projection; (240,400) gives (0,0,0).
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) * PixelSize, (p.y - Screen.height / 2f) * PixelSize, 0);
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size { get; set; } = Vector2.one;
	}
}
