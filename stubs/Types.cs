// Stand-in for the Unity engine's value types, clock, scenes, physics, navigation, rendering and UI,
// and for the outside code the scripts call (CrossPlatformInputManager, iTween): only the members the
// scripts call and the few a host needs to fill a scene. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode () { return (x, y, z).GetHashCode(); }
		public override string ToString () { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion { }

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>deltaTime is the frame's time times timeScale; time is the game time so far.</summary>
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>There are no scene files: the level number changes at the start of the next frame.</summary>
		public static void LoadLevel (int index) { Engine.PendingLevel = index; }
	}

	public class Camera : Component {
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	/// <summary>A box of its size centred on its object.</summary>
	public class Collider : Component {
		public Vector3 size = Vector3.one;

		internal bool Overlaps (Collider other) {
			for (int i = 0; i < 3; i++)
				if (Math.Abs(transform.position[i] - other.transform.position[i]) >= (size[i] + other.size[i]) / 2) return false;
			return true;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest collider the ray crosses within maxDistance; one holding the ray's start is not hit.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length == 0) return false;
			var d = direction / length;
			foreach (var c in Object.FindObjectsOfType<Collider>()) {
				Vector3 low = c.transform.position - 0.5f * c.size, high = c.transform.position + 0.5f * c.size;
				float near = 0, far = maxDistance;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					inside &= origin[i] >= low[i] && origin[i] <= high[i];
					if (d[i] == 0) {
						if (origin[i] < low[i] || origin[i] > high[i]) far = -1;
						continue;
					}
					float t1 = (low[i] - origin[i]) / d[i], t2 = (high[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (inside || near > far) continue;
				hitInfo.collider = c;
				maxDistance = near;
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>No navmesh: an agent that is not stopped moves straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;
		Vector3? target;
		bool stopped;

		public Vector3 destination { get { return target ?? transform.position; } }
		public float remainingDistance { get { return (destination - transform.position).magnitude; } }

		public bool SetDestination (Vector3 position) { target = position; return true; }
		public void Stop () { stopped = true; }
		public void Resume () { stopped = false; }

		internal void Move () {
			if (stopped) return;
			var way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position += way.magnitude <= step ? way : step / way.magnitude * way;
		}
	}

	/// <summary>A blank placeholder.</summary>
	public class Sprite : Object { }

	public class Renderer : Component {
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Texture : Object {
		public TextureWrapMode wrapMode;
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public enum PrimitiveType { Cube = 3 }

	public class Mesh : Object {
		Vector2[] uvs;
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
	}

	/// <summary>mesh is a copy of sharedMesh made for this object on first use.</summary>
	public class MeshFilter : Component {
		Mesh instance;
		public Mesh sharedMesh;

		public Mesh mesh {
			get {
				if (instance == null) sharedMesh = instance = new Mesh { name = sharedMesh.name, uv = sharedMesh.uv };
				return instance;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	/// <summary>Stand-in for the Standard Assets' input manager: a button is down in the frame the host pressed it for.</summary>
	public static class CrossPlatformInputManager {
		internal static HashSet<string> Down = new HashSet<string>();

		public static bool GetButtonDown (string name) { return Down.Contains(name); }
		public static void SetButtonDown (string name) { Down.Add(name); }
	}
}

/// <summary>Stand-in for iTween: each call moves the target the part Time.deltaTime / time of the remaining way.</summary>
public static class iTween {
	public static void MoveUpdate (UnityEngine.GameObject target, UnityEngine.Vector3 position, float time) {
		var t = target.transform;
		t.position += Math.Min(1, UnityEngine.Time.deltaTime / time) * (position - t.position);
	}
}
