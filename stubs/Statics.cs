// Stands in for Unity's engine: time, input, screen, player preferences, the application, the log, physics and the immediate-mode GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static bool down, held, up;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Fixed at zero, so no touch is ever reported and GetTouch always throws, unlike Unity on
		/// a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
		/// <summary>
		/// The fullscreen argument is ignored; only the stored width and height change.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this in-memory dictionary for the run, unlike Unity, which saves
		/// them between sessions.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only writes the address to the log instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Physics
	{
		// The nearest active, enabled BoxCollider whose box the ray passes through.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is BoxCollider box && box.enabled && Enter(ray, box, out float t) && t <= best)
						{
							best = t;
							hit.collider = box;
						}
			return hit.collider;
		}

		/// <summary>
		/// Treats the box as axis-aligned and ignores the transform's rotation, and a ray starting
		/// inside the box hits it at distance zero, unlike Unity, which ignores colliders that
		/// contain the ray's origin.
		/// </summary>
		static bool Enter(Ray ray, BoxCollider box, out float enter)
		{
			Vector3 p = box.transform.position, s = box.transform.localScale;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z + box.center.z * s.z };
			float[] h = { Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2, Math.Abs(box.size.z * s.z) / 2 };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (Math.Abs(o[i] - c[i]) > h[i]) { enter = 0; return false; }
					continue;
				}
				float a = (c[i] - h[i] - o[i]) / d[i], b = (c[i] + h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			enter = near;
			return near <= far;
		}
	}

	public class Event
	{
		public static Event current { get; } = new Event();
		// GUI coordinates: y from the top of the screen.
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public static class GUI
	{
		static readonly GUISkin standard = new GUISkin();
		static GUISkin current;
		public static GUISkin skin { get { return current ? current : standard; } set { current = value; } }
		public static Color color { get; set; } = Color.white;

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image) Engine.Drawn.Add("texture " + image.name + " " + Place(position));
		}

		public static void Label(Rect position, string text) { Engine.Drawn.Add("label " + text + " " + Place(position)); }

		static string Place(Rect r) { return Engine.Number(r.x) + " " + Engine.Number(r.y) + " " + Engine.Number(r.width) + " " + Engine.Number(r.height); }
	}
}
