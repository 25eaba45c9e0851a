// The start: lays out one play scene (scene 3) and runs it at 60 frames a second, printing what stands
// each half second. The host moves the player's transform, as input would, and presses the buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

static class Program {

	/// <summary>
	/// Reads each named field by reflection on the component's own type and appends " name" for
	/// each one that holds true. With FoundPlayer true, InCombat false and Stunned false, it gives
	/// " FoundPlayer".
	/// </summary>
	static string Flags (Component nav, params string[] fields) {
		return string.Concat(fields.Select(f => nav.GetType().GetField(f).GetValue(nav) is true ? " " + f : ""));
	}

	static void Main () {
		Console.WriteLine("Scene 3: the player meets the melee enemy on line y 0, the ranged one on y 10, the tank on y 20, then flames, door and spikes on y 30.");
		// The level number is only pending here; the first Engine.Step applies it, so the first
		// printed line already shows level 3.
		Application.LoadLevel(3);
		var player = Scene.Player(new Vector3(0, 0, 0));
		var camera = Scene.MainCamera(new Vector3(-4, -3, -10), player.gameObject);
		var level = Scene.Level();
		var melee = Scene.Melee(new Vector3(10, 0, 0), 8, 12);
		var ranged = Scene.Ranged(new Vector3(11, 10, 0), 9, 13);
		var tank = Scene.Tank(new Vector3(11, 20, 0), 9, 13);
		var door = Scene.Door(new Vector3(8, 30, 0));
		foreach (var (colour, x) in new[] { ("Blue", 2), ("Green", 4), ("Purple", 6) }) Scene.Flame(colour, door, new Vector3(x, 30, 0));
		Scene.Spikes(new Vector3(10, 30, 0));
		var image = Scene.Image();
		var cube = Scene.Cube(new Vector3(0, -20, 0));
		// The 3-by-2 scale makes the cube's UVs differ from the shared mesh until the 15 s step
		// sets it back to one.
		cube.transform.localScale = new Vector3(3, 2, 1);
		var summons = new List<Component>();
		// The player's speed in units per second of game time. It is multiplied by the frame's
		// deltaTime below, so a pause that sets timeScale to 0 also stops the walk.
		float walk = 0;

		// Reads the player's position when the step runs, not when the plan is built, so a summon
		// appears ahead of wherever the player stands then.
		Vector3 Ahead (float x) { return player.transform.position + new Vector3(x, 0, 0); }
		void Press (string button) { CrossPlatformInputManager.SetButtonDown(button); }
		void Summon (Component summon) { summons.Add(summon); }
		void MoveTo (float x, float y) { player.transform.position = new Vector3(x, y, 0); }
		// Times are host seconds (frame / 60), not game time, so the pause from 4 s to 5 s does
		// not delay later steps. Steps that share a time run in array order.
		var plan = new (float At, Action Do)[] {
			(0, () => walk = 1.5f), (2, () => walk = 0),
			(2.5f, () => Summon(Scene.Succubus(Ahead(0)))),
			(4, () => Press("Pause")), (5, () => Press("Pause")),
			(5, () => Summon(Scene.Dragon(Ahead(0)))),
			(6.5f, () => Summon(Scene.Reaper(Ahead(2.5f)))),
			(7.5f, () => MoveTo(3, 10)),
			(10, () => image.sprite = new Sprite()),
			(10.5f, () => Summon(Scene.Gargoyle(Ahead(1.5f)))),
			(12, () => MoveTo(3, 20)),
			(12.5f, () => Summon(Scene.Gargoyle(Ahead(2)))),
			(13.5f, () => Summon(Scene.Dragon(Ahead(3)))),
			(13.5f, () => Summon(Scene.Succubus(Ahead(0)))),
			(15, () => cube.transform.localScale = Vector3.one),
			(16.5f, () => MoveTo(0, 30)), (16.5f, () => walk = 3),
			(20, () => Press("Start")), (20.5f, () => Press("Start")), (21, () => Press("Start")), (21.5f, () => Press("Start")),
		};

		for (int frame = 0; frame <= 60 * 22; frame++) {
			float now = frame / 60f;
			// Every time is a multiple of 0.5 s and frames are 1/60 s apart, so the 0.001
			// tolerance matches exactly one frame per step despite float rounding. For example,
			// 7.5 matches frame 450.
			foreach (var step in plan.Where(p => Math.Abs(p.At - now) < 0.001f)) step.Do();
			// Moves before Step, so this frame's scripts see the new position. deltaTime here is
			// still the previous frame's value, which is 0 on frame 0.
			player.transform.position += new Vector3(walk * Time.deltaTime, 0, 0);
			Engine.Step(1 / 60f);
			if (frame % 30 != 0) continue;
			var stand = new List<string>();
			// Uses Object's equality, so an enemy that has been destroyed drops out of the list.
			foreach (var nav in new Component[] { melee, ranged, tank }.Where(n => n != null))
				stand.Add(nav.gameObject.name + Flags(nav, "FoundPlayer", "InCombat", "Stunned") + (nav == tank ? " health " + tank.Enemy_Health : ""));
			stand.AddRange(summons.Where(s => s != null).Select(s => s.GetType().Name));
			// uv returns a copy. CreatePrimitive builds index 3 as (3 % 2, 3 / 2 % 2) = (1, 1).
			var uv = cube.GetComponent<MeshFilter>().sharedMesh.uv[3];
			// door == null reads as open once Door has destroyed itself, while its three lock
			// fields can still be read.
			Console.WriteLine($"{now,5:0.0}s game {Time.time,5:0.0}s level {Application.loadedLevel}{(GameObject.FindWithTag("Music") == null ? " (music gone)" : "")}{(level.Paused ? " PAUSED" : "")} | health {player.Health} | camera ({camera.transform.position.x:0.0}, {camera.transform.position.y:0.0}) | {string.Join(", ", stand)} | door {(door.BlueUnlocked ? "B" : "-")}{(door.GreenUnlocked ? "G" : "-")}{(door.PurpleUnlocked ? "P" : "-")} {(door == null ? "open" : "shut")} | image alpha {image.color.a} | cube uv[3] ({uv.x}, {uv.y})");
		}
	}
}
