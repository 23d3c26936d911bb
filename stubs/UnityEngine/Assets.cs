// Stand-in for the Unity engine: asset holders (Sprite, AudioClip, Texture, Font, TextAsset, ...), Camera, AudioSource, BoxCollider2D.
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public sealed class Sprite : Object
	{
		public int width, height;
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public sealed class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public byte[] bytes => Encoding.UTF8.GetBytes(text);
		public override string ToString() => text;
	}

	public class Shader : Object
	{
		public Shader() { }
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 1f;
		public static Camera main
		{
			get
			{
				foreach (var g in EngineHost.objects)
					if (!g.destroyed) { var c = g.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}
		float PixelSize => 2f * orthographicSize / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) * PixelSize, (p.y - Screen.height / 2f) * PixelSize, 0);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x / PixelSize + Screen.width / 2f, p.y / PixelSize + Screen.height / 2f, 0);
	}

	public class AudioSource : Behaviour
	{
		public static string LastClipAtPoint;
		bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying => playing && isActiveAndEnabled;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { LastClipAtPoint = clip?.name; }
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size { get; set; } = Vector2.one;
	}
}
