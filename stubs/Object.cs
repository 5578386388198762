// Stands in for Unity's engine (UnityEngine): objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Dead { get { return destroyed; } }
		static bool IsNull(Object o) { return (object)o == null || o.Dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Returns only the name, where Unity adds the type name in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.Destroy(o, false); }
		public static void DestroyImmediate(Object o) { Engine.Destroy(o, true); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.kept = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, inScene, kept;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			t = new Transform();
			Attach(t);
			Engine.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy) Engine.Wake(this);
			if (was && !activeInHierarchy) Engine.StopRoutines();
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string typeName) { return AddComponent(Engine.TypeNamed(typeName)); }
		Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// A tag no object carries gives null here, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Engine.objects)
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		internal override bool Dead { get { return destroyed || go == null || go.destroyed; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
	}

	// A transform's position is its world position; its children keep their offsets when it moves.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 pos;
		Transform up;

		/// <summary>
		/// Scale and rotation here are plain stored values: changing them neither turns nor resizes
		/// the children, unlike Unity, where children follow their parent's rotation and scale.
		/// </summary>
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 position
		{
			get { return pos; }
			set { Move(value - pos); }
		}
		void Move(Vector3 delta)
		{
			pos = pos + delta;
			foreach (Transform c in children) c.Move(delta);
		}

		public Transform parent
		{
			get { return up; }
			set
			{
				if (up != null) up.children.Remove(this);
				up = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public sealed class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both arguments are ignored, unlike Unity's RangeAttribute, which keeps them in its min
		/// and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
