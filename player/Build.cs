/*
 * Makes scene objects in code for the scene builders in player/. Each helper returns what it made,
 * so calls nest. Button builds on Picture, which builds on Obj. Gamble puts these together into
 * one hidden panel and hands its value text back to the caller through an out parameter.
 */
using System;
using UnityEngine;

// What a scene file holds: objects placed at world positions, components and their fields.
public static class Build
{
	/// <summary>
	/// Every position is a world coordinate, set before any parenting. That is why Gamble adds its
	/// own offsets to x and y for each child rather than giving positions relative to the panel.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Returns the same object, so a call can wrap a builder, as in Hidden(Obj(...)); the object is
	/// built active and switched off afterwards.
	/// </summary>
	public static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static GameObject Picture(string name, GameObject parent, float x, float y, float z, float w, float h)
	{
		GameObject go = Obj(name, parent, x, y, z);
		// The sprite takes the object's name, which is what Host.Show prints for it, and w by h as
		// its size in world units.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(w, h) { name = name };
		return go;
	}

	public static GameObject Button(string name, GameObject parent, float x, float y, float z, float w = 1.4f, float h = 0.8f)
	{
		GameObject go = Picture(name, parent, x, y, z, w, h);
		// The collider is what makes the object reachable by name. Host.Find matches only objects
		// with a BoxCollider, and Host.Click aims at that collider's centre. Its depth is always
		// 0.2.
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.2f);
		return go;
	}

	public static TextMesh Text(string name, GameObject parent, float x, float y, float z, string text)
	{
		TextMesh t = Obj(name, parent, x, y, z).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Inside a scene's Load, Engine holds Awake back until the whole build returns, so every field
	/// that set fills in is already there when Awake runs. Engine.Fill afterwards only replaces
	/// fields still left null.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> set) where T : Component
	{
		T c = go.AddComponent<T>();
		set(c);
		return c;
	}

	public static Camera MainCamera(float x, float y, float size)
	{
		// A z of -10 keeps the scene, built from z 1 down to about -6, in front of the camera.
		// WorldToScreenPoint gives p.z + 10 here, so an object at z -3 gives 7, and Host.Show
		// lists a sprite only when that value is above 0.
		GameObject go = Obj("Main Camera", null, x, y, -10);
		// Camera.main picks a camera with this tag before any other.
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		// Scenes fetch this AudioSource with GetComponent for their click sounds, as DallyScene
		// and LobbyScene do.
		go.AddComponent<AudioSource>();
		return cam;
	}

	/// <summary>
	/// Sound and Image make named assets with no content; only their names and sizes are set.
	/// </summary>
	public static AudioClip Sound(string name) { return new AudioClip { name = name }; }

	public static Texture2D Image(string name, int w, int h) { return new Texture2D(w, h) { name = name }; }

	// The gamble panel: red or black doubles the stake or loses it, "Gemble" collects it.
	public static GameObject Gamble(float x, float y, float z, GameObject slotIcon, AudioSource audio, out TextMesh value)
	{
		// The root starts hidden, so Host.Find skips every button inside until a script activates
		// it. The children sit at z - 1, one unit nearer the camera than the background.
		GameObject g = Hidden(Obj("gemblemanager", null, x, y, z));
		Picture("gemble_bg", g, x, y, z, 9, 7);
		// A lambda cannot capture an out parameter, so the text is also kept in the local v that
		// the button setups below use.
		TextMesh v = value = Text("gemble_value", g, x, y + 1.8f, z - 1, "0");
		TextMesh win2 = Text("gemble_win2", g, x - 2.5f, y + 2.8f, z - 1, "$0"), win4 = Text("gemble_win4", g, x + 2.5f, y + 2.8f, z - 1, "$0");
		// Both cards share one spot and start hidden inside the hidden root.
		GameObject red = Hidden(Picture("red_card", g, x, y + 0.6f, z - 1, 1, 1.4f)), black = Hidden(Picture("black_card", g, x, y + 0.6f, z - 1, 1, 1.4f));
		AudioClip click = Sound("button_click");
		// The red and black buttons get identical fields; only the component type differs.
		Add<gemble_red>(Button("gemble_red", g, x - 2.2f, y - 0.8f, z - 1, 2, 1.2f), c => { c.Red = red; c.Black = black; c.SlotIcon = slotIcon; c.Value = v; c.Audio = audio; c.Button_click = click; });
		Add<gemble_black>(Button("gemble_black", g, x + 2.2f, y - 0.8f, z - 1, 2, 1.2f), c => { c.Red = red; c.Black = black; c.SlotIcon = slotIcon; c.Value = v; c.Audio = audio; c.Button_click = click; });
		Add<Gemble>(Button("Gemble", g, x, y - 2.6f, z - 1), c => { c.Gemble_win2 = win2; c.Gemble_win4 = win4; c.Gemble_value = v; c.SlotIcon = slotIcon; c.Button_click = click; c.Audio = audio; });
		return g;
	}
}
