// The host's part of the play scene: what the Unity scene holds, made in code. Each method makes one
// kind of object at a position; private [SerializeField] fields are set as the scene data sets them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public static class Scene {

	/// <summary>
	/// The GameObject constructor adds the object to the scene list, so each object made here is
	/// live and active from this point on.
	/// </summary>
	static GameObject Make (string name, string tag, Vector3 at) {
		var o = new GameObject(name) { tag = tag };
		o.transform.position = at;
		return o;
	}

	/// <summary>
	/// Places the child at the parent's position plus the offset first; setting parent keeps that
	/// world position, so the offset becomes the child's fixed distance from the parent.
	/// </summary>
	static GameObject Child (GameObject parent, string name, string tag, Vector3 offset) {
		var o = Make(name, tag, parent.transform.position + offset);
		o.transform.parent = parent.transform;
		return o;
	}

	/// <summary>An inactive template that Instantiate copies.</summary>
	static GameObject Template<T> (string name) where T : Component, new() {
		// The template is inactive, so FindObjectsOfType and the collision pass skip it: its
		// script never starts and its 0.2-unit collider never touches anything. Copies made by
		// Instantiate are active, and their Rigidbody lets the engine move them.
		var o = Make(name, "Untagged", new Vector3());
		o.AddComponent<T>();
		o.AddComponent<Rigidbody>();
		o.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		o.SetActive(false);
		return o;
	}

	static Sprite[] Frames (int count) {
		// Distinct sprites named frame 0 to frame count - 1, so a test can tell by identity which
		// frame is shown.
		return Enumerable.Range(0, count).Select(i => new Sprite { name = "frame " + i }).ToArray();
	}

	public static PlatformerCharacter2D Player (Vector3 at) {
		var o = Make("Player", "Player", at);
		o.AddComponent<Collider>();
		// SuccSpawn sits one unit to the right of the player; the tests expect a kiss to appear
		// there.
		Child(o, "SuccSpawn", "SuccSpawn", new Vector3(1, 0, 0));
		return o.AddComponent<PlatformerCharacter2D>();
	}

	public static CameraControl MainCamera (Vector3 at, GameObject player) {
		var o = Make("Main Camera", "MainCamera", at);
		o.AddComponent<Camera>();
		var control = o.AddComponent<CameraControl>();
		control.Player = player;
		return control;
	}

	public static Level Level () {
		var level = Make("Level", "Untagged", new Vector3()).AddComponent<Level>();
		// Info waits off screen at x -100; the pause test expects it there whenever the game is
		// not paused.
		level.Info = Make("Info", "Untagged", new Vector3(-100, 0, 0));
		// The Music object is found only by its tag; the Start test expects it to be gone after
		// leaving level 4.
		Make("Music", "Music", new Vector3());
		return level;
	}

	/// <summary>The parts every enemy has: an agent, a sprite, a collider and two waypoints on its line.</summary>
	static T Enemy<T> (string name, Vector3 at, float way1, float way2) where T : Component, new() {
		var o = Make(name, "Enemy", at);
		o.AddComponent<NavMeshAgent>().speed = 2;
		o.GetComponent<NavMeshAgent>().stoppingDistance = 0.5f;
		o.AddComponent<SpriteRenderer>();
		var nav = o.AddComponent<T>();
		// Both waypoints share the enemy's y, so its patrol stays on its own line. SetField
		// reaches the waypoint fields even when they are private.
		Engine.SetField(nav, "WayPoint1", Make(name + " WayPoint1", "Untagged", new Vector3(way1, at.y, 0)).transform);
		Engine.SetField(nav, "WayPoint2", Make(name + " WayPoint2", "Untagged", new Vector3(way2, at.y, 0)).transform);
		return nav;
	}

	public static EnemyNav Melee (Vector3 at, float way1, float way2) {
		var nav = Enemy<EnemyNav>("Melee", at, way1, way2);
		// EnemyBase sits on the same object as the agent, so SendMessage to this object reaches
		// both scripts.
		nav.gameObject.AddComponent<EnemyBase>();
		nav.gameObject.AddComponent<Collider>();
		nav.Moving = new Sprite { name = "moving" };
		nav.Attacking = new Sprite { name = "attacking" };
		return nav;
	}

	public static EnemyNavRanged Ranged (Vector3 at, float way1, float way2) {
		var nav = Enemy<EnemyNavRanged>("Ranged", at, way1, way2);
		nav.gameObject.AddComponent<EnemyBaseRanged>();
		nav.gameObject.AddComponent<Collider>();
		// The spawn point has zero offset, and as the first child it is what GetChild(0) returns
		// in the tests.
		Child(nav.gameObject, "BulletSpawn", "Untagged", new Vector3());
		nav.Moving = Frames(4);
		nav.Attacking = new Sprite { name = "attacking" };
		Engine.SetField(nav, "EnemyBullet", Template<EnemyBulletScript>("EnemyBullet"));
		return nav;
	}

	/// <summary>The tank's hit zones are its children. Its sprite unmirrored faces left, so Front is one unit
	/// to the left and Back one to the right.</summary>
	public static EnemyNavTank Tank (Vector3 at, float way1, float way2) {
		// The body gets no collider, so only the two zone children, each with its own
		// EnemyBaseTank, can be touched or hit.
		var nav = Enemy<EnemyNavTank>("Tank", at, way1, way2);
		nav.Moving = Frames(4);
		nav.MovingLeft = Frames(4);
		foreach (var zone in new[] { "Front", "Back" }) {
			// Front is added first, so it is child 0.
			var o = Child(nav.gameObject, zone, zone, new Vector3(zone == "Front" ? -1 : 1, 0, 0));
			o.AddComponent<EnemyBaseTank>();
			o.AddComponent<Collider>();
		}
		return nav;
	}

	public static GameObject Wall (Vector3 at) {
		var o = Make("Wall", "Wall", at);
		o.AddComponent<Collider>();
		return o;
	}

	public static Spikes Spikes (Vector3 at) {
		var o = Make("Spikes", "Untagged", at);
		o.AddComponent<Collider>();
		return o.AddComponent<Spikes>();
	}

	public static Door Door (Vector3 at) {
		// The door has no collider; only the flames, through their Door reference, reach it.
		return Make("Door", "Untagged", at).AddComponent<Door>();
	}

	public static Flame Flame (string colour, Door door, Vector3 at) {
		// The object's tag is the bare colour: for example, Blue Flame is tagged Blue.
		var o = Make(colour + " Flame", colour, at);
		o.AddComponent<Collider>();
		var flame = o.AddComponent<Flame>();
		flame.Door = door.gameObject;
		return flame;
	}

	public static Image Image () {
		var o = Make("Image", "Untagged", new Vector3());
		o.AddComponent<Opacity>();
		return o.AddComponent<Image>();
	}

	/// <summary>A primitive cube whose texture does not repeat yet.</summary>
	public static ReCalcCubeTexture Cube (Vector3 at) {
		var o = GameObject.CreatePrimitive(PrimitiveType.Cube);
		o.transform.position = at;
		// All primitive cubes share one mesh. The clamp wrap mode is the starting state, which the
		// tests expect to become Repeat.
		o.GetComponent<Renderer>().sharedMaterial = new Material { mainTexture = new Texture { wrapMode = TextureWrapMode.Clamp } };
		return o.AddComponent<ReCalcCubeTexture>();
	}

	/// <summary>The Rigidbody is on a parent; Dragon and its collider on the child.</summary>
	public static Dragon Dragon (Vector3 at) {
		// The engine moves only objects that have a Rigidbody by velocity, so it moves this parent
		// and the body child follows at zero offset.
		var parent = Make("Dragon", "Untagged", at);
		parent.AddComponent<Rigidbody>();
		var o = Child(parent, "Dragon Body", "Untagged", new Vector3());
		o.AddComponent<Collider>();
		return o.AddComponent<Dragon>();
	}

	public static Gargoyle Gargoyle (Vector3 at) {
		var o = Make("Gargoyle", "Gargoyle", at);
		o.AddComponent<Collider>();
		return o.AddComponent<Gargoyle>();
	}

	public static Reaper Reaper (Vector3 at) {
		var o = Make("Reaper", "Untagged", at);
		o.AddComponent<Collider>();
		return o.AddComponent<Reaper>();
	}

	public static Succubus Succubus (Vector3 at) {
		var succubus = Make("Succubus", "Untagged", at).AddComponent<Succubus>();
		// The template stays inactive, so only its active copies act as kisses.
		Engine.SetField(succubus, "KissBullet", Template<KissScript>("KissBullet"));
		return succubus;
	}
}
