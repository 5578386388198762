// Stands in for Unity's engine: cameras, colliders, renderers, text, sound, particles and assets, as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in Engine.objects)
					if (g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled)
					{
						// Unity returns null when no enabled camera is tagged MainCamera; this
						// stub falls back to the first enabled camera.
						if (g.tag == "MainCamera") return c;
						first = first ?? c;
					}
				return first;
			}
		}

		float Width { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// Both conversions here treat the camera as orthographic and unrotated, whatever
		/// orthographic holds; Unity's also handle perspective and rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 at = transform.position;
			return new Ray(new Vector3(at.x + (p.x * 2 / Screen.width - 1) * Width, at.y + (p.y * 2 / Screen.height - 1) * orthographicSize, at.z), new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 at = transform.position;
			return new Vector3(((p.x - at.x) / Width + 1) * Screen.width / 2, ((p.y - at.y) / orthographicSize + 1) * Screen.height / 2, p.z - at.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class BoxCollider2D : Component { }

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public bool fixedAngle;
		public Vector2 velocity;
	}

	public class Renderer : Component
	{
		Material shared;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return shared = shared ?? new Material(null); } set { shared = value; } }
		/// <summary>
		/// Unity's material getter gives this renderer its own copy of the shared material; here
		/// both are the same object.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { shared = value; } }
		public virtual Bounds bounds { get { return new Bounds { center = transform.position }; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				Vector2 size = sprite ? sprite.size : new Vector2();
				return new Bounds { center = transform.position, extents = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, 0) };
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public float startWidth, endWidth;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, panLevel = 1;
		public bool loop, playOnAwake = true;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animation : Behaviour
	{
		public bool Play(string clip) { return false; }
		public AnimationState this[string clip] { get { return null; } }
	}

	public class AnimationState : Object { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Shader : Object { }

	public class AudioClip : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	// A placeholder picture: its size in world units at scale 1.
	public class Sprite : Object
	{
		public readonly Vector2 size;
		public Sprite(float width, float height) { size = new Vector2(width, height); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
