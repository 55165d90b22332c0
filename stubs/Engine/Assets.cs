// Stand-in for the game engine's sound, drawing and effect components (namespace UnityEngine): they
// hold their values, and nothing is drawn or heard. Missing art and sound are blank placeholders.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute;

		/// <summary>From Play until Stop.</summary>
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		/// <summary>The encoded image last loaded into it.</summary>
		public byte[] image;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float maxEmission;
		public Vector3 localVelocity;
	}

	public class Animator : Behaviour { }
}
