using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading;
using UnityEngine;

// The host's part: the scenes, clicks through the camera, waits, and what the screen shows.
public static class Host
{
	public const float FrameTime = 1 / 60f;

	public static void RegisterScenes()
	{
		Engine.Register("Lobby", LobbyScene.Load);
		Engine.Register("Dally", DallyScene.Load);
		Engine.Register("VegasSlots", VegasSlotsScene.Load);
		Engine.Register("DropSlots", DropSlotsScene.Load);
		Engine.Register("CandySpin", CandySpinScene.Load);
	}

	public static void Start()
	{
		RegisterScenes();
		Engine.Load("Lobby");
	}

	// The active object of that name that has a BoxCollider, or null.
	public static GameObject Find(string name)
	{
		foreach (GameObject g in Engine.Objects)
			if (g.name == name && g.activeInHierarchy && g.GetComponent<BoxCollider>()) return g;
		return null;
	}

	// Press and release over the centre of that object's collider; false when there is none or no camera.
	public static bool Click(string name)
	{
		GameObject g = Find(name);
		Camera cam = Camera.main;
		if (!g || !cam) return false;
		BoxCollider box = g.GetComponent<BoxCollider>();
		Vector3 p = g.transform.position, s = g.transform.localScale;
		Vector3 at = cam.WorldToScreenPoint(new Vector3(p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z + box.center.z * s.z));
		Engine.Click(new Vector2(at.x, at.y));
		return true;
	}

	// A screen point as Input.mousePosition has it: y from the bottom.
	public static void Click(float x, float y) { Engine.Click(new Vector2(x, y)); }

	// The left button down at the first screen point, held for frames of 1/60 s while the pointer moves straight to the second, and up there.
	public static void Drag(Vector2 from, Vector2 to)
	{
		const int steps = 6;
		Engine.Mouse(from, true);
		Engine.Frame(FrameTime);
		for (int i = 1; i <= steps; i++)
		{
			Engine.Mouse(new Vector2(Mathf.Lerp(from.x, to.x, (float)i / steps), Mathf.Lerp(from.y, to.y, (float)i / steps)), true);
			Engine.Frame(FrameTime);
		}
		Engine.Mouse(to, false);
		Engine.Frame(FrameTime);
	}

	// PlayerPrefs as a file keeps them between starts: JSON, each key with its type (int, float or string) and its value.
	public static void LoadPrefs(string path)
	{
		if (!File.Exists(path)) return;
		foreach (KeyValuePair<string, string[]> p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
			Engine.Prefs[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture) : p.Value[0] == "float" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
	}

	public static void SavePrefs(string path)
	{
		Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
		foreach (KeyValuePair<string, object> p in Engine.Prefs)
			saved[p.Key] = new[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", Convert.ToString(p.Value, CultureInfo.InvariantCulture) };
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonSerializer.Serialize(saved));
	}

	// Frames of 1/60 s for that long of game time; paced, each frame waits for the real clock.
	public static void Wait(float seconds, bool paced)
	{
		Stopwatch clock = Stopwatch.StartNew();
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 1; i <= frames; i++)
		{
			Engine.Frame(FrameTime);
			int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (paced && ahead > 0) Thread.Sleep(ahead);
		}
	}

	// The scene, the active texts, the sprites in view (at their screen point) and what OnGUI drew last frame.
	public static List<string> Show()
	{
		List<string> lines = new List<string> { "scene " + Application.loadedLevelName }, sprites = new List<string>();
		Camera cam = Camera.main;
		foreach (GameObject g in Engine.Objects)
		{
			if (!g.activeInHierarchy) continue;
			TextMesh text = g.GetComponent<TextMesh>();
			if (text) lines.Add(g.name + ": " + text.text);
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (!sprite || !sprite.enabled || !cam) continue;
			Vector3 at = cam.WorldToScreenPoint(g.transform.position);
			if (at.x >= 0 && at.x <= Screen.width && at.y >= 0 && at.y <= Screen.height && at.z > 0)
				sprites.Add(g.name + ": " + (sprite.sprite ? sprite.sprite.name : "none") + " " + (int)Math.Round(at.x) + " " + (int)Math.Round(at.y));
		}
		lines.AddRange(sprites);
		lines.AddRange(Engine.Drawn);
		return lines;
	}

	// One typed command; false on quit.
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "quit":
				return false;
			case "show":
				foreach (string s in Show()) output.WriteLine(s);
				return true;
			case "wait" when Number(rest, out float seconds):
				Wait(seconds, true);
				return true;
			case "click" when xy.Length == 2 && Number(xy[0], out float x) && Number(xy[1], out float y):
				Click(x, y);
				return true;
			case "drag" when xy.Length == 4 && Number(xy[0], out float x1) && Number(xy[1], out float y1) && Number(xy[2], out float x2) && Number(xy[3], out float y2):
				Drag(new Vector2(x1, y1), new Vector2(x2, y2));
				return true;
			case "click" when rest.Length > 0:
				if (!Click(rest)) output.WriteLine("error: no active object with a collider named " + rest);
				return true;
		}
		output.WriteLine("error: unknown command: " + line.Trim());
		return true;
	}

	static bool Number(string s, out float value) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value); }
}
