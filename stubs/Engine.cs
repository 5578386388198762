// Stands in for Unity's engine: the scene, the frame loop and the messages it sends to behaviours.
// Engine itself is not Unity's API: it is what the host (player/, tests/) calls to build, load and play scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wake; public int frame; }
		class Call { public MonoBehaviour owner; public string method; public float at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Call> invokes = new List<Call>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static string pendingLevel;
		static bool loading;
		static int frame;
		static GameObject pressed;

		/// <summary>How many exceptions the scripts have thrown since the last Reset.</summary>
		public static int Exceptions;
		/// <summary>What OnGUI drew in the last frame: "texture NAME X Y W H" and "label TEXT X Y W H".</summary>
		public static readonly List<string> Drawn = new List<string>();
		/// <summary>The live scene objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		/// <summary>PlayerPrefs by key, each an int, a float or a string: Unity keeps them on disk, the host loads and saves them.</summary>
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		public static void Prefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) Prefab(c.gameObject);
		}

		public static void Load(string scene)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.kept) Kill(g);
			doomed.Clear();
			// The old roots are already destroyed by this point, so an unknown name leaves an
			// empty scene; Unity keeps the current one.
			if (!scenes.TryGetValue(scene, out Action build))
			{
				Debug.Log("Level '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Application.loadedLevelName = scene;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) Wake(g);
		}

		public static void Reset(int seed)
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			pendingLevel = null;
			pressed = null;
			PlayerPrefs.DeleteAll();
			Time.time = Time.deltaTime = 0;
			Random.seed = seed;
			Exceptions = 0;
			Drawn.Clear();
			Input.mousePosition = new Vector3();
			Input.down = Input.held = Input.up = false;
			Screen.width = 800;
			Screen.height = 600;
			Application.loadedLevelName = "";
		}

		/// <summary>Sets the left button and the mouse position for the next frame.</summary>
		public static void Mouse(Vector2 at, bool press)
		{
			Input.mousePosition = at;
			Input.down = press && !Input.held;
			Input.up = !press && Input.held;
			Input.held = press;
		}

		public static void Click(Vector2 at)
		{
			Mouse(at, true);
			Frame(1 / 30f);
			Mouse(at, false);
			Frame(1 / 30f);
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 1 / 30f) Frame(1 / 30f);
		}

		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (Live(b) && b.enabled && !b.started)
				{
					b.started = true;
					Message(b, "Start");
				}
			if (Input.down) pressed = Hit();
			if (Input.down && pressed) Broadcast(pressed, "OnMouseDown");
			if (Input.up && pressed) Broadcast(pressed, "OnMouseUp");
			if (Input.up) pressed = null;
			foreach (MonoBehaviour b in live)
				if (Live(b) && b.enabled && b.started) Message(b, "Update");
			foreach (Call c in invokes.ToArray())
				if (c.at <= Time.time)
				{
					invokes.Remove(c);
					if (!c.owner.Dead) Run(c.owner, c.method, null, "Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
				}
			foreach (Routine r in routines.ToArray())
				if (r.frame != frame && r.wake <= Time.time && routines.Contains(r)) Step(r);
			Drawn.Clear();
			GUI.color = Color.white;
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started) Message(b, "OnGUI");
			foreach (Object o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			Input.down = Input.up = false;
			if (pendingLevel != null) Load(pendingLevel);
		}

		static GameObject Hit()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 100)) return hit.transform.gameObject;
			return null;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour b && b.awoken) list.Add(b);
			return list;
		}

		static bool Live(MonoBehaviour b) { return !b.Dead && b.go.inScene && b.go.activeInHierarchy; }

		internal static void Add(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
		}

		// Awake for every behaviour below g that is active in the hierarchy and not yet awake.
		internal static void Wake(GameObject g)
		{
			if (loading || !g.inScene || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken && !b.Dead)
				{
					b.awoken = true;
					Fill(b, 0);
					Message(b, "Awake");
				}
			foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
		}

		// As Unity's scene loading leaves serialized fields: arrays empty, strings "", [Serializable] classes made.
		static void Fill(object o, int depth)
		{
			if (depth > 10) return;
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsNotSerialized || f.IsInitOnly || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (t == typeof(string) && v == null) f.SetValue(o, "");
				else if (t.IsArray)
				{
					if (v == null) f.SetValue(o, v = Array.CreateInstance(t.GetElementType(), 0));
					Array a = (Array)v;
					for (int i = 0; i < a.Length; i++)
						if (Serialized(t.GetElementType()))
						{
							if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(t.GetElementType()), i);
							Fill(a.GetValue(i), depth + 1);
						}
				}
				else if (Serialized(t))
				{
					if (v == null) f.SetValue(o, v = Activator.CreateInstance(t));
					Fill(v, depth + 1);
				}
			}
		}

		static bool Serialized(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t);
		}

		internal static Type TypeNamed(string name)
		{
			if (types.TryGetValue(name, out Type known)) return known;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
			throw new ArgumentException("no component type named " + name);
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) found = m;
			return methods[key] = found;
		}

		static void Message(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, 0);
			if (m != null) Invoke(b, m, null);
		}

		static void Broadcast(GameObject g, string name)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.Dead) Message(b, name);
		}

		static bool Run(MonoBehaviour b, string name, object[] args, string missing)
		{
			MethodInfo m = (args != null ? Method(b.GetType(), name, 1) : null) ?? Method(b.GetType(), name, 0);
			if (m == null)
			{
				if (missing != null) Debug.Log("Error: " + missing);
				return false;
			}
			Invoke(b, m, m.GetParameters().Length == 1 ? args : null);
			return true;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(b, args) is IEnumerator steps) Start(b, steps);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.Dead) any |= Run(b, name, new[] { value }, null);
			if (!any) Debug.Log("Error: SendMessage " + name + " has no receiver!");
		}

		internal static void Invoke(MonoBehaviour b, string name, float delay)
		{
			invokes.Add(new Call { owner = b, method = name, at = Time.time + delay });
		}

		internal static Coroutine Start(MonoBehaviour b, IEnumerator steps)
		{
			Routine r = new Routine { owner = b, steps = steps };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			if (!Live(r.owner))
			{
				routines.Remove(r);
				return;
			}
			try
			{
				if (!r.steps.MoveNext())
				{
					routines.Remove(r);
					return;
				}
				r.frame = frame;
				// Only WaitForSeconds delays a coroutine. Any other yielded value, even a nested
				// coroutine, resumes on the next frame, whereas Unity waits for a yielded
				// coroutine to finish.
				r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			}
			catch (Exception e)
			{
				routines.Remove(r);
				Report(e);
			}
		}

		// A coroutine ends when its object is destroyed or deactivated.
		internal static void StopRoutines()
		{
			routines.RemoveAll(r => !Live(r.owner));
		}

		static void Report(Exception e)
		{
			Exceptions++;
			Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static void Destroy(Object o, bool now)
		{
			if (!o) return;
			if (now) Kill(o);
			else doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (!o) return;
			// No OnDisable or OnDestroy is sent to the dying behaviours, unlike Unity.
			o.destroyed = true;
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToArray()) Kill(c.gameObject);
				g.transform.parent = null;
				objects.Remove(g);
				if (g == pressed) pressed = null;
			}
			else if (o is Component c) c.go.components.Remove(c);
			StopRoutines();
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Every instance field, private ones too, is copied from the original, where Unity
			// copies serialized fields only; Remap then redirects references into the copied tree.
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component && !(pair.Key is Transform))
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), copies));
			Wake(copy);
			return copies[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag };
			g.self = source.self;
			g.transform.position = source.transform.position;
			g.transform.localScale = source.transform.localScale;
			g.transform.rotation = source.transform.rotation;
			g.transform.parent = parent;
			copies[source] = g;
			copies[source.transform] = g.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component made = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(made);
					copies[c] = made;
				}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, copies);
			return g;
		}

		// Fields that refer into the copied tree point at the copies.
		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			// Only single references and arrays are remapped; Unity also redirects references
			// inside lists and nested serialized classes.
			if (value is Object o && copies.TryGetValue(o, out Object copy)) return copy;
			if (value is Object[] array)
			{
				Object[] made = (Object[])array.Clone();
				for (int i = 0; i < made.Length; i++)
					if (made[i] is Object e && copies.TryGetValue(e, out Object c)) made[i] = c;
				return made;
			}
			return value;
		}

		internal static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}
