// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, Transform),
// with only what the scripts call and a host needs; Engine runs it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>As in Unity, a destroyed object, or a component of a destroyed GameObject, equals null.</summary>
		static bool Gone (Object o) { return (object)o == null || o.destroyed || o is Component c && c.gameObject.destroyed; }
		public static bool operator == (Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : (object)a == b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) { Engine.Destroy(obj, 0); }

		/// <summary>Takes effect after t seconds of game time.</summary>
		public static void Destroy (Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DestroyImmediate (Object obj) { Engine.Remove(obj); }

		/// <summary>The components of type T on the scene's active objects.</summary>
		public static T[] FindObjectsOfType<T> () { return Engine.Live().SelectMany(o => o.Components.OfType<T>()).ToArray(); }

		/// <summary>An active copy of a GameObject with copies of its components; their Start runs next frame.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.Components) {
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour m) m.started = false;
				copy.Components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		string tagName = "Untagged";
		/// <summary>As in Unity, reading a destroyed object's tag throws.</summary>
		public string tag { get { return destroyed ? throw new MissingReferenceException(name) : tagName; } set { tagName = value; } }
		public readonly Transform transform;
		public GameObject gameObject { get { return this; } }
		internal List<Component> Components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		/// <summary>Joins the scene.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.Objects.Add(this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () { return Components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			Components.Add(c);
			return c;
		}

		public void SendMessage (string methodName, object value = null) {
			if (destroyed) throw new MissingReferenceException(name);
			foreach (var s in Components.OfType<MonoBehaviour>().ToList()) Engine.Call(s, methodName, value);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Live().FirstOrDefault(o => o.tag == tag);
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }

		static Mesh cube;

		/// <summary>A cube with a MeshFilter sharing one 24-UV cube mesh, and a Renderer.</summary>
		public static GameObject CreatePrimitive (PrimitiveType type) {
			cube ??= new Mesh { name = "Cube", uv = Enumerable.Range(0, 24).Select(i => new Vector2(i % 2, i / 2 % 2)).ToArray() };
			var o = new GameObject("Cube");
			o.AddComponent<MeshFilter>().sharedMesh = cube;
			o.AddComponent<Renderer>();
			return o;
		}
	}

	/// <summary>Thrown, as in Unity, when a destroyed object is used.</summary>
	public class MissingReferenceException : System.Exception {
		public MissingReferenceException (string name) : base("The object " + name + " has been destroyed but you are still trying to access it.") { }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }

		/// <summary>Looks on this object, then up its parents.</summary>
		public T GetComponentInParent<T> () where T : class {
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T found) return found;
			return null;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>Runs the coroutine at once up to its first yield.</summary>
		public void StartCoroutine (IEnumerator routine) { Engine.Start(this, routine); }

		public void StopCoroutine (IEnumerator routine) { Engine.Stop(routine); }
	}

	/// <summary>position is the world position: the parent's position plus this object's own offset.</summary>
	public class Transform : Component {
		Vector3 offset;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Vector3 position {
			get { return parentTransform == null ? offset : parentTransform.position + offset; }
			set { offset = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild (int index) { return children[index]; }
	}
}
