// Stand-in for the engine's built-in components and assets (audio, camera, colliders, renderers, text assets):
// they hold their values; there is no audio device, renderer or physics engine.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float clipLength;

		public float length
		{
			get { return clipLength; }
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		public static float volume
		{
			get { return masterVolume; }
			set { masterVolume = value; }
		}
	}

	// Plays nothing: a clip counts as playing for its length (a blank placeholder clip has none), or while it loops.
	public class AudioSource : Behaviour
	{
		float startedAt = -1f;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		/// <summary>
		/// Kept as set, unclamped; Unity holds an AudioSource's volume between 0 and 1.
		/// </summary>
		public float volume { get; set; } = 1f;

		public float time
		{
			get { return isPlaying ? UnityEngine.Time.realtimeSinceStartup - startedAt : 0f; }
			set { if (isPlaying) startedAt = UnityEngine.Time.realtimeSinceStartup - value; }
		}

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || clip == null)
					return false;
				return loop || UnityEngine.Time.realtimeSinceStartup - startedAt < clip.length;
			}
		}

		public void Play()
		{
			startedAt = UnityEngine.Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			startedAt = -1f;
		}

		/// <summary>
		/// Does nothing here, whereas Unity plays the clip from a temporary object placed at the
		/// position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// An orthographic camera looking along +z.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float aspect = (float)Screen.width / Screen.height;
			float x = (pos.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
			float y = (pos.y / Screen.height - 0.5f) * 2f * orthographicSize;
			return new Ray(transform.position + new Vector3(x, y, 0f), new Vector3(0f, 0f, 1f));
		}
	}

	public class Collider : Component
	{
		internal bool isTrigger;

		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
	}

	public class Material : Object
	{
		public int renderQueue { get; set; } = 3000;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; } = new Material();
	}

	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}

	public sealed class RenderTexture : Texture
	{
	}

	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		public string text
		{
			get { return Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		// The file folder/path.<extension>, whatever the extension, as the engine's import does.
		internal static TextAsset FromFile(string folder, string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
					continue;
				TextAsset asset = new TextAsset();
				asset.data = File.ReadAllBytes(file);
				if (asset.data.Length >= 3 && asset.data[0] == 0xEF && asset.data[1] == 0xBB && asset.data[2] == 0xBF)
					asset.data = asset.data[3..];
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}
	}
}
