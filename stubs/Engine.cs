// Stand-in for the Unity engine's player loop, not the engine itself: the host's side of the stand-in.
// A host (example/, tests/) makes GameObjects, fills their fields and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine {
	public static class Engine {
		class Routine { public MonoBehaviour Owner; public IEnumerator It; public float Wake; public int Frame; }

		internal static List<GameObject> Objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<(Object Target, float Due)> destroys = new List<(Object, float)>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static int frame;
		internal static int? PendingLevel;

		/// <summary>Empties the scene: no objects, time 0 at scale 1, level 0, no buttons.</summary>
		public static void Reset () {
			Objects.Clear(); routines.Clear(); destroys.Clear(); overlaps.Clear();
			frame = 0; PendingLevel = null;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Application.loadedLevel = 0;
			CrossPlatformInputManager.Down.Clear();
		}

		/// <summary>Sets a field by name, private [SerializeField] ones too, as scene data does.</summary>
		public static void SetField (object target, string name, object value) {
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>One frame of the given seconds of real time.</summary>
		public static void Step (float seconds) {
			frame++;
			if (PendingLevel != null) { Application.loadedLevel = PendingLevel.Value; PendingLevel = null; }
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var s in scripts.Where(s => !s.started && s != null)) { s.started = true; Call(s, "Start"); }
			foreach (var s in scripts.Where(s => s != null)) Call(s, "Update");
			foreach (var r in routines.ToList())
				if (routines.Contains(r) && r.Wake <= Time.time && r.Frame < frame) Advance(r);
			foreach (var o in Live()) {
				var body = o.GetComponent<Rigidbody>();
				if (body != null) o.transform.position += Time.deltaTime * body.velocity;
				o.GetComponent<NavMeshAgent>()?.Move();
			}
			var colliders = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++) {
					var pair = (colliders[i], colliders[j]);
					if (!colliders[i].Overlaps(colliders[j])) continue;
					now.Add(pair);
					if (overlaps.Contains(pair)) continue;
					Enter(colliders[i], colliders[j]);
					Enter(colliders[j], colliders[i]);
				}
			overlaps = now;
			foreach (var d in destroys.ToList())
				if (d.Due <= Time.time) { destroys.Remove(d); Remove(d.Target); }
			CrossPlatformInputManager.Down.Clear();
		}

		static void Enter (Collider self, Collider other) {
			foreach (var s in self.gameObject.Components.OfType<MonoBehaviour>().ToList())
				if (s != null) Call(s, "OnTriggerEnter", other);
		}

		internal static IEnumerable<GameObject> Live () {
			return Objects.Where(o => o.activeSelf).ToList();
		}

		/// <summary>Calls a script's method by name, as the engine and SendMessage do. As in Unity, a value of
		/// another type than the parameter's calls nothing and logs an error.</summary>
		internal static void Call (object target, string name, object value = null) {
			var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			var parameters = method.GetParameters();
			if (parameters.Length == 0) { method.Invoke(target, null); return; }
			if (!parameters[0].ParameterType.IsInstanceOfType(value)) {
				Console.Error.WriteLine("Failed to call " + name + " of " + target.GetType().Name + ": it takes " + parameters[0].ParameterType.Name);
				return;
			}
			method.Invoke(target, new[] { value });
		}

		internal static void Start (MonoBehaviour owner, IEnumerator it) {
			Advance(new Routine { Owner = owner, It = it });
		}

		internal static void Stop (IEnumerator it) {
			routines.RemoveAll(r => r.It == it);
		}

		static void Advance (Routine r) {
			routines.Remove(r);
			if (r.Owner == null || !Next(r.It)) return;
			r.Wake = Time.time + ((r.It.Current as WaitForSeconds)?.seconds ?? 0);
			r.Frame = frame;
			routines.Add(r);
		}

		/// <summary>As in Unity, an exception in a coroutine is logged and ends it.</summary>
		static bool Next (IEnumerator it) {
			try { return it.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e.GetType().Name + ": " + e.Message); return false; }
		}

		internal static void Destroy (Object target, float delay) {
			if (target != null) destroys.Add((target, Time.time + delay));
		}

		internal static void Remove (Object target) {
			if (target.destroyed) return;
			target.destroyed = true;
			if (target is Component c) { c.gameObject.Components.Remove(c); return; }
			var o = (GameObject)target;
			Objects.Remove(o);
			routines.RemoveAll(r => r.Owner.gameObject == o);
			o.transform.parent?.children.Remove(o.transform);
			foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
		}
	}
}
