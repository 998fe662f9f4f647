// Stand-in for Unity's media and rendering components. Nothing is drawn or heard: textures keep
// their size, sprites and texts keep their state, sounds print a "[sound] name" line (a clip played
// at a point adds "volume=V" when its volume is not 1, as `show` adds alpha; an audio
// source's play position advances while it plays; a new clip stops it and starts over), and
// Animation fires its clip's events by SendMessage when their time has passed since the object
// was last activated. Camera maps screen pixels to world units around its position.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the width and height from a PNG or JPEG header.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
			{
				if (data[i] != 0xFF) return false;
				byte marker = data[i + 1];
				int length = data[i + 2] << 8 | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture == null ? string.Empty : texture.name };
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixels_per_unit, uint extrude)
		{
			return Create(texture, rect, pivot);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public void SetFloat(string property, float value)
		{
		}
	}

	public class Renderer : Component
	{
		Material own_material;
		public bool enabled = true;

		public Material material
		{
			get { return own_material ?? (own_material = new Material()); }
			set { own_material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		EmissionModule m_emission = new EmissionModule();

		public struct EmissionModule
		{
			internal Box box;

			public bool enabled
			{
				get { return box != null && box.on; }
				set { if (box != null) box.on = value; }
			}
		}

		internal class Box
		{
			public bool on = true;
		}

		public EmissionModule emission
		{
			get
			{
				if (m_emission.box == null) m_emission.box = new Box();
				return m_emission;
			}
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_clip;
		public float volume = 1f;
		public float time;
		internal bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>A new clip stops the source and starts from its beginning.</summary>
		public AudioClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				playing = false;
				time = 0f;
			}
		}

		public void Play()
		{
			playing = true;
			if (clip != null) Host.Log("[sound] " + clip.name);
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		/// <summary>The play position advances while it plays.</summary>
		void Update()
		{
			if (playing) time += Time.deltaTime;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null) Host.Log("[sound] " + clip.name + (Mathf.Abs(volume - 1f) > 0.005f ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " volume={0:0.00}", volume) : ""));
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName = string.Empty;
	}

	public class AnimationClip : Object
	{
		public float length;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e)
		{
			events.Add(e);
			length = Math.Max(length, e.time);
		}
	}

	/// <summary>Plays its clip from each activation and fires the clip's events as time passes.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float played;
		int next_event;
		bool playing;

		public bool isPlaying { get { return playing; } }

		void OnEnable()
		{
			Play();
		}

		public bool Play()
		{
			played = 0f;
			next_event = 0;
			playing = clip != null;
			return playing;
		}

		public void Stop()
		{
			playing = false;
		}

		void Update()
		{
			if (!playing) return;
			played += Time.deltaTime;
			List<AnimationEvent> events = clip.events;
			while (playing && next_event < events.Count && events[next_event].time <= played + 1e-4f)
			{
				AnimationEvent e = events[next_event++];
				gameObject.SendMessage(e.functionName);
			}
			if (played >= clip.length) playing = false;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera of the scene tagged MainCamera, else the first one found.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject root in Host.Roots())
				{
					foreach (Camera c in AllIn(root))
					{
						if (c.tag == "MainCamera") return c;
						if (first == null) first = c;
					}
				}
				return first;
			}
		}

		static IEnumerable<Camera> AllIn(GameObject go)
		{
			if (!go.activeInHierarchy) yield break;
			Camera own = go.GetComponent<Camera>();
			if (own != null && own.enabled) yield return own;
			foreach (Transform t in go.transform.children.ToArray())
			{
				foreach (Camera c in AllIn(t.gameObject)) yield return c;
			}
		}

		/// <summary>One world unit per pixel, the screen's centre at the camera's position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
	}
}
