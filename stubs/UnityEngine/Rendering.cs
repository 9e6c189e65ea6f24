// Stand-in for Unity's renderers, materials, sprites, particles, animator, audio and camera. They
// draw and sound nothing; they keep the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Missing art: a blank placeholder named after where it was asked for.</summary>
	public class Sprite : Object
	{
		internal Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;

		internal AudioClip(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
		}

		/// <summary>A colour never set reads as opaque white, the blank material's own.</summary>
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;

		public void SetColor(string property, Color color) => colors[property] = color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[System.NonSerialized] bool ownMaterial;
		Material _material;

		/// <summary>The renderer's own copy of its material, made on first read, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && _material != null)
				{
					_material = new Material(_material);
					ownMaterial = true;
				}
				return _material;
			}
			set
			{
				_material = value;
				ownMaterial = true;
			}
		}

		public Material sharedMaterial
		{
			get => _material;
			set
			{
				_material = value;
				ownMaterial = false;
			}
		}

		/// <summary>A unit mesh or sprite scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public float startWidth = 1f;
		public float endWidth = 1f;

		public int positionCount
		{
			get => positions.Length;
			set => System.Array.Resize(ref positions, value);
		}

		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		public Vector3 GetPosition(int index) => positions[index];
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant) { this.constant = constant; }

			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		/// <summary>A view of its system, as Unity's: setting a value on a copy changes the system.</summary>
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public float duration { get => system.duration; set => system.duration = value; }
			public bool loop { get => system.loop; set => system.loop = value; }
			public bool playOnAwake { get => system.playOnAwake; set => system.playOnAwake = value; }
			public MinMaxCurve startLifetime { get => system.startLifetime; set => system.startLifetime = value.constant; }
			public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value.constant; }
			public MinMaxCurve startSpeed { get => system.startSpeed; set => system.startSpeed = value.constant; }
		}

		float duration = 5f;
		bool loop = true;
		bool playOnAwake = true;
		float startLifetime = 5f;
		float startSize = 1f;
		float startSpeed = 5f;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float playedAt;

		public MainModule main => new MainModule(this);

		/// <summary>A system that does not loop stops once its duration and its particles' lifetime have passed.</summary>
		public bool isPlaying => playing && (loop || Time.time - playedAt < duration + startLifetime);

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
		}

		public void Stop() => playing = false;

		internal override void OnSceneAwake()
		{
			if (playOnAwake) Play();
		}
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	public class Animator : Behaviour
	{
		/// <summary>The length of the clip the animator plays, as its controller would give it.</summary>
		public float clipLength = 1f;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = clipLength };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float playedAt;

		/// <summary>Playing needs a clip; one that does not loop ends after its length.</summary>
		public bool isPlaying => playing && clip != null && (loop || Time.time - playedAt < clip.length);

		public void Play()
		{
			playing = clip != null;
			playedAt = Time.time;
		}

		public void Stop() => playing = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		internal override void OnSceneAwake()
		{
			if (playOnAwake) Play();
		}
	}

	/// <summary>An orthographic camera looking straight down: screen x runs along world x, screen y along world z.</summary>
	public class Camera : Behaviour
	{
		static Camera cached;

		public float orthographicSize = 5f;

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (cached == null || cached.tag != "MainCamera" || !cached.gameObject.activeInHierarchy)
				{
					GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
					cached = go != null ? go.GetComponent<Camera>() : null;
				}
				return cached;
			}
		}

		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		/// <summary>A screen point's world position, z being the distance below the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * UnitsPerPixel);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.z - c.z) / UnitsPerPixel + Screen.height / 2f, c.y - w.y);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.down);
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 800;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
