// One short test for each job of the game, run through the scripts as example/'s scene joins them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {

	/// <summary>
	/// Engine state is static, so each test starts from Reset and the assembly turns off parallel
	/// runs. The game clock therefore starts at 0 in every test.
	/// </summary>
	public JobTests () { Engine.Reset(); }

	static void Run (float seconds) {
		// Runs round(seconds × 60) frames of 1/60 s each: Run(0.1f) is 6 frames and Run(2.4f) is
		// 144.
		for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step(1 / 60f);
	}

	/// <summary>Runs frames until the condition holds and returns the game time that took.</summary>
	static float Until (Func<bool> condition, float most = 10) {
		// Checks the condition before stepping, so a condition that is already true returns 0. The
		// result is a whole number of frames in game time, and the assert fails the test once most
		// seconds have passed.
		float start = Time.time;
		while (!condition()) {
			Assert.True(Time.time - start < most, "condition not met in time");
			Engine.Step(1 / 60f);
		}
		return Time.time - start;
	}

	/// <summary>
	/// Only active objects are searched, so the inactive template is never counted.
	/// </summary>
	static EnemyBulletScript[] Bullets () { return UnityEngine.Object.FindObjectsOfType<EnemyBulletScript>(); }

	static KissScript[] Kisses () { return UnityEngine.Object.FindObjectsOfType<KissScript>(); }

	/// <summary>Presses the button for one frame, then runs one more so that a level it loads is in place.</summary>
	static void Press (string button) {
		// Step clears buttons at its end, so the press lasts exactly the next frame.
		CrossPlatformInputManager.SetButtonDown(button);
		Engine.Step(1 / 60f);
		Engine.Step(1 / 60f);
	}

	[Fact]
	public void Camera_eases_toward_the_player_keeping_its_depth () {
		var player = Scene.Player(new Vector3(6, 4, 0));
		var camera = Scene.MainCamera(new Vector3(0, 0, -10), player.gameObject);
		// After one frame the camera has closed 1/90 of the (6, 4) gap, giving 6/90 and 4/90.
		Run(1 / 60f);
		Assert.Equal(6 / 90f, camera.transform.position.x, 4);
		Assert.Equal(4 / 90f, camera.transform.position.y, 4);
		Run(10);
		Assert.Equal(6, camera.transform.position.x, 1);
		Assert.Equal(4, camera.transform.position.y, 1);
		Assert.Equal(-10, camera.transform.position.z);
	}

	[Fact]
	public void Start_steps_one_scene_a_press_up_to_3_and_from_4_back_to_0_without_music () {
		Scene.Level();
		// From level 0 each press goes one level up; a fourth press at level 3 is expected to
		// leave it at 3.
		foreach (var level in new[] { 1, 2, 3, 3 }) {
			Press("Start");
			Assert.Equal(level, Application.loadedLevel);
		}
		Application.LoadLevel(4);
		// Lets the pending load of level 4 take effect before the press.
		Run(0.1f);
		Press("Start");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Null(GameObject.FindWithTag("Music"));
	}

	[Fact]
	public void Pause_freezes_game_time_and_shows_Info_before_the_camera () {
		var level = Scene.Level();
		// The camera already stands over the player at (2, 3), so Info's expected (2, 3, -5) is
		// five units in front of the camera at z -10.
		Scene.MainCamera(new Vector3(2, 3, -10), Scene.Player(new Vector3(2, 3, 0)).gameObject);
		Press("Pause");
		float paused = Time.time;
		Run(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(paused, Time.time);
		Assert.Equal(new Vector3(2, 3, -5), level.Info.transform.position);
		Press("Pause");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new Vector3(-100, 0, 0), level.Info.transform.position);
	}

	[Fact]
	public void Melee_enemy_patrols_between_its_waypoints () {
		// The player stands 50 units off the enemy's line, so the enemy only patrols.
		Scene.Player(new Vector3(0, 50, 0));
		var melee = Scene.Melee(new Vector3(10, 0, 0), 8, 12);
		float least = 10, most = 10;
		for (int i = 0; i < 6 * 60; i++) {
			Run(1 / 60f);
			least = Math.Min(least, melee.transform.position.x);
			most = Math.Max(most, melee.transform.position.x);
		}
		// Stopping within 0.5 of a waypoint, the agent's stoppingDistance, counts as reaching it.
		Assert.InRange(least, 8, 8.5f);
		Assert.InRange(most, 11.5f, 12);
	}

	[Fact]
	public void Melee_enemy_spots_chases_strikes_for_2_every_2_5_s_and_drops_the_chase_past_10 () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		// Waypoint 2 lets the chase reach about x 2.5. The first strike is expected 0.5 s after
		// combat starts and the next 2.5 s later, each taking 2 health.
		var melee = Scene.Melee(new Vector3(10, 0, 0), 2, 12);
		Run(0.1f);
		Assert.True(melee.FoundPlayer);
		Until(() => melee.InCombat);
		Assert.InRange(melee.transform.position.x, 2.4f, 2.5f);
		Assert.InRange(Until(() => player.Health == 8), 0.49f, 0.52f);
		Assert.InRange(Until(() => player.Health == 6), 2.49f, 2.52f);
		// At x -12 the player is about 14.5 from the enemy near x 2.5, past the 10-unit range.
		player.transform.position = new Vector3(-12, 0, 0);
		Until(() => !melee.FoundPlayer, 3);
	}

	[Fact]
	public void Enemy_without_both_waypoints_stands_still () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		var melee = Scene.Melee(new Vector3(3, 0, 0), 2, 12);
		// WayPoint2 is public, so the test clears it directly; with one waypoint missing, the
		// player three units away must stay unharmed.
		melee.WayPoint2 = null;
		Run(3);
		Assert.Equal(new Vector3(3, 0, 0), melee.transform.position);
		Assert.Equal(10, player.Health);
	}

	[Fact]
	public void Stun_holds_each_enemy_still_for_5_s () {
		Scene.Player(new Vector3(0, 50, 0));
		var enemies = new Component[] { Scene.Melee(new Vector3(10, 0, 0), 8, 12), Scene.Ranged(new Vector3(10, 10, 0), 8, 12), Scene.Tank(new Vector3(10, 20, 0), 8, 12) };
		Run(0.5f);
		var at = enemies.Select(e => e.transform.position).ToList();
		// A tank takes the message through its Front zone, child 0, where EnemyBaseTank sits.
		foreach (var e in enemies) (e is EnemyNavTank ? e.transform.GetChild(0).gameObject : e.gameObject).SendMessage("Stun");
		// At 4.9 s all three must be exactly where the stun caught them; 0.2 s later, past 5 s,
		// each must have moved.
		Run(4.9f);
		Assert.Equal(at, enemies.Select(e => e.transform.position));
		Run(0.2f);
		Assert.All(enemies, e => Assert.NotEqual(at[Array.IndexOf(enemies, e)], e.transform.position));
	}

	[Fact]
	public void Ranged_enemy_steps_its_walk_frames_and_fires_at_the_player_within_8_every_2_5_s () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		var ranged = Scene.Ranged(new Vector3(14.9f, 0, 0), 2, 16);
		var sprite = ranged.GetComponent<SpriteRenderer>();
		Run(0.3f);
		Assert.Same(ranged.Moving[1], sprite.sprite);
		Run(0.2f);
		Assert.Same(ranged.Moving[2], sprite.sprite);
		Assert.True(ranged.FoundPlayer);
		Until(() => ranged.InCombat);
		Assert.InRange(ranged.transform.position.x, 8.4f, 8.5f);
		Until(() => Bullets().Length == 1);
		var bullet = Bullets()[0];
		Assert.Same(player.gameObject, bullet.Player);
		// The bullet starts at BulletSpawn, the ranged enemy's zero-offset child 0.
		Assert.Equal(ranged.transform.GetChild(0).position, bullet.transform.position);
		// At x 6 the player stays within 8. No second bullet may come within 2.4 s, but one must
		// come within 2.55 s.
		player.transform.position = new Vector3(6, 0, 0);
		Run(2.4f);
		Assert.DoesNotContain(Bullets(), b => b != bullet);
		Run(0.15f);
		Assert.Contains(Bullets(), b => b != bullet);
	}

	[Fact]
	public void Bullet_flies_at_3_toward_the_player_costs_1_health_and_stops_at_walls () {
		// Raising the player by 0.3 gives the bullet a y part: velocity.y / 3 must equal 0.3 over
		// the distance, the sine of the aim.
		var player = Scene.Player(new Vector3(0, 0.3f, 0));
		var ranged = Scene.Ranged(new Vector3(6, 0, 0), 2, 8);
		Until(() => Bullets().Length == 1);
		// A copy's Start runs the frame after Instantiate, so one more frame passes before its
		// velocity is read.
		Run(1 / 60f);
		var bullet = Bullets()[0];
		var velocity = bullet.GetComponent<Rigidbody>().velocity;
		Assert.Equal(3, velocity.magnitude, 4);
		Assert.Equal(0.3f / (player.transform.position - ranged.transform.position).magnitude, velocity.y / 3, 2);
		Until(() => player.Health == 9, 3);
		// One more frame lets the destroy of the bullet that hit take effect.
		Run(1 / 60f);
		Assert.Empty(Bullets());
		Until(() => Bullets().Length == 1);
		// A wall at x 2 stands between the enemy at 6 and the player at 0, so the next bullet must
		// vanish and health must stay at 9.
		Scene.Wall(new Vector3(2, 0, 0));
		Until(() => Bullets().Length == 0, 3);
		Assert.Equal(9, player.Health);
	}

	[Fact]
	public void Tank_sees_10_and_reaches_3_from_a_unit_ahead_and_shows_its_facing_frames () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		var tank = Scene.Tank(new Vector3(12, 0, 0), 2, 14);
		Run(0.5f);
		Assert.True(tank.FoundPlayer);
		Assert.Contains(tank.GetComponent<SpriteRenderer>().sprite, tank.MovingLeft);
		Until(() => tank.InCombat);
		// A body at x 4.4 to 4.5 puts the Front zone, one unit to the left, at 3.4 to 3.5 from the
		// player at 0.
		Assert.InRange(tank.transform.position.x, 4.4f, 4.5f);
		Until(() => player.Health == 8, 0.6f);
	}

	[Fact]
	public void Tank_zones_halve_and_double_damage_and_it_dies_at_0 () {
		Scene.Player(new Vector3(0, 50, 0));
		var tank = Scene.Tank(new Vector3(10, 0, 0), 8, 12);
		GameObject front = GameObject.FindWithTag("Front"), back = GameObject.FindWithTag("Back");
		// The front zone halves the hit: 1 becomes 0.5 off the starting 2, leaving 1.5. The back
		// zone doubles it: 1 becomes 2, leaving -0.5.
		front.SendMessage("TakeDamage", 1);
		Assert.Equal(1.5f, tank.Enemy_Health);
		back.SendMessage("TakeDamage", 1);
		Assert.Equal(-0.5f, tank.Enemy_Health);
		// Destroy takes effect at the end of the frame, so one frame must pass before the tank
		// equals null.
		Run(1 / 60f);
		Assert.True(tank == null);
	}

	[Fact]
	public void Enemies_take_damage_and_die_at_0 () {
		Scene.Player(new Vector3(0, 50, 0));
		var enemies = new Component[] { Scene.Melee(new Vector3(10, 0, 0), 8, 12), Scene.Ranged(new Vector3(10, 10, 0), 8, 12) };
		foreach (var e in enemies) e.gameObject.SendMessage("TakeDamage", 1);
		// A first hit leaves both enemies alive; the second must kill them.
		Run(1 / 60f);
		Assert.All(enemies, e => Assert.False(e == null));
		foreach (var e in enemies) e.gameObject.SendMessage("TakeDamage", 1);
		Run(1 / 60f);
		Assert.All(enemies, e => Assert.True(e == null));
	}

	[Fact]
	public void Dragon_flies_the_players_way_hurts_what_it_touches_and_is_gone_after_6_s () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		var tank = Scene.Tank(new Vector3(4, 0, 0), 2, 14);
		// Without WayPoint1 the tank stands still at x 4, with its Front zone at 3 in the dragon's
		// path.
		tank.WayPoint1 = null;
		var dragon = Scene.Dragon(new Vector3(0, 0, 0));
		var parent = dragon.transform.parent.gameObject;
		Run(1);
		Assert.Equal(1, dragon.transform.position.x, 1);
		Until(() => tank.Enemy_Health == 1.5f, 2);
		Until(() => tank == null, 3);
		// These are absolute game times: the clock began at 0 with the dragon, so its parent must
		// live past 5.9 s and be gone by 6.1 s.
		Run(5.9f - Time.time);
		Assert.False(parent == null);
		Run(0.2f);
		Assert.True(parent == null && dragon == null);
		// A flipped player, with scale x -1, must send the next dragon to the left.
		player.transform.localScale = new Vector3(-1, 1, 1);
		dragon = Scene.Dragon(new Vector3(0, 0, 0));
		Run(1);
		Assert.Equal(-1, dragon.transform.position.x, 1);
	}

	[Fact]
	public void Gargoyle_faces_the_player_takes_strikes_stops_bullets_and_is_gone_after_5_s () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		player.transform.localScale = new Vector3(-1, 1, 1);
		Scene.Ranged(new Vector3(7, 0, 0), 2, 9);
		// Lets the ranged enemy start before the gargoyle appears at x 2, between it and the
		// player.
		Run(0.1f);
		var gargoyle = Scene.Gargoyle(new Vector3(2, 0, 0));
		Until(() => Bullets().Length == 1);
		Assert.Equal(-1, gargoyle.transform.localScale.x);
		Until(() => Bullets().Length == 0, 3);
		Assert.Equal(10, player.Health);
		// The gargoyle was made at 0.1 s, so 5.05 s and 5.15 s bracket its end 5 s later.
		Run(5.05f - Time.time);
		Assert.False(gargoyle == null);
		Run(0.1f);
		Assert.True(gargoyle == null);
		player.transform.position = new Vector3(0, 20, 0);
		var melee = Scene.Melee(new Vector3(6, 20, 0), 2, 9);
		Run(0.1f);
		Assert.True(melee.FoundPlayer);
		gargoyle = Scene.Gargoyle(new Vector3(2, 20, 0));
		// The melee enemy is already chasing, so it must strike the gargoyle in its way until the
		// gargoyle is gone, leaving the player at 10.
		Until(() => gargoyle == null, 2);
		Assert.Equal(10, player.Health);
	}

	[Fact]
	public void Melee_and_tank_end_a_strike_whose_gargoyle_is_gone_before_it_lands () {
		foreach (var make in new Func<MonoBehaviour>[] { () => Scene.Melee(new Vector3(6, 0, 0), 2, 9), () => Scene.Tank(new Vector3(8, 0, 0), 2, 9) }) {
			// Each enemy runs in a fresh scene; dynamic lets the test read InCombat on either
			// type.
			Engine.Reset();
			Scene.Player(new Vector3(0, 0, 0));
			dynamic enemy = make();
			Run(0.1f);
			var gargoyle = Scene.Gargoyle(new Vector3(3, 0, 0));
			Until(() => enemy.InCombat);
			UnityEngine.Object.Destroy(gargoyle.gameObject);
			Until(() => !enemy.InCombat, 3);
		}
	}

	[Fact]
	public void Reaper_hurts_half_a_second_after_a_touch_but_not_in_its_last_half_second () {
		Scene.Player(new Vector3(0, 0, 0));
		var tank = Scene.Tank(new Vector3(1, 0, 0), 2, 14);
		// The tank at x 1 stands still, with its Front zone at x 0 on the reaper.
		tank.WayPoint1 = null;
		var reaper = Scene.Reaper(new Vector3(0, 0, 0));
		// The touch starts in the first frame: no damage by 0.45 s, and 0.5 taken by 0.55 s.
		Run(0.45f);
		Assert.Equal(2, tank.Enemy_Health);
		Run(0.1f);
		Assert.Equal(1.5f, tank.Enemy_Health);
		// At x -1 the Back zone sits at 0 and makes a new touch near 0.55 s. Its hurt would fall
		// near 1.05 s, after the reaper is gone between 0.95 and 1.05 s.
		tank.transform.position = new Vector3(-1, 0, 0);
		Run(0.4f);
		Assert.False(reaper == null);
		Run(0.1f);
		Assert.True(reaper == null);
		Run(1);
		Assert.Equal(1.5f, tank.Enemy_Health);
	}

	[Fact]
	public void Succubus_kisses_after_1_s_the_kiss_stuns_an_enemy_and_she_is_gone_at_2_9_s () {
		Scene.Player(new Vector3(0, 0, 0));
		var melee = Scene.Melee(new Vector3(5, 0, 0), 2, 12);
		melee.WayPoint1 = null;
		var succubus = Scene.Succubus(new Vector3(0, 0, 0));
		// The first kiss must come between 1 and 1.04 s, at the SuccSpawn one unit right of the
		// player, and then move at 3 units a second.
		Assert.InRange(Until(() => Kisses().Length == 1), 1, 1.04f);
		Assert.Equal(new Vector3(1, 0, 0), Kisses()[0].transform.position);
		Run(1 / 60f);
		Assert.Equal(new Vector3(3, 0, 0), Kisses()[0].GetComponent<Rigidbody>().velocity);
		Until(() => melee.Stunned, 1.5f);
		Run(1 / 60f);
		Assert.Empty(Kisses());
		// The clock started with the succubus, so 2.85 s and 2.95 s bracket its end.
		Run(2.85f - Time.time);
		Assert.False(succubus == null);
		Run(0.1f);
		Assert.True(succubus == null);
	}

	[Fact]
	public void Kiss_stops_at_a_wall () {
		Scene.Player(new Vector3(0, 0, 0));
		var melee = Scene.Melee(new Vector3(5, 0, 0), 2, 12);
		melee.WayPoint1 = null;
		// The wall at x 3 stands between the succubus at 0 and the enemy at 5.
		Scene.Wall(new Vector3(3, 0, 0));
		Scene.Succubus(new Vector3(0, 0, 0));
		Run(2.5f);
		Assert.Empty(Kisses());
		Assert.False(melee.Stunned);
	}

	[Fact]
	public void Flames_unlock_their_colours_and_the_door_opens_when_all_three_are_open () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		var door = Scene.Door(new Vector3(20, 0, 0));
		var red = Scene.Flame("Red", door, new Vector3(3, 0, 0));
		// Red unlocks nothing; the three coloured flames follow at x 6, 9 and 12.
		var flames = new[] { "Blue", "Green", "Purple" }.Select((c, i) => Scene.Flame(c, door, new Vector3(6 + 3 * i, 0, 0))).ToList();
		foreach (var (flame, i) in new[] { red }.Concat(flames).Select((f, i) => (f, i))) {
			player.transform.position = flame.transform.position;
			// Two frames are enough for the touched flame to be gone. After the third colour, they
			// also let Door's Update destroy the door, which takes effect at that frame's end.
			Run(2 / 60f);
			Assert.True(flame == null);
			Assert.Equal(new[] { i > 0, i > 1, i > 2 }, new[] { door.BlueUnlocked, door.GreenUnlocked, door.PurpleUnlocked });
			Assert.Equal(i == 3, door == null);
		}
	}

	[Fact]
	public void Spikes_kill_at_once () {
		var player = Scene.Player(new Vector3(0, 0, 0));
		Scene.Spikes(new Vector3(0.5f, 0, 0));
		Run(2 / 60f);
		// One touch takes health from 10 to -90, and the game-over scene 4 loads.
		Assert.Equal(-90, player.Health);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void Player_health_falls_and_at_0_the_game_over_scene_loads () {
		Application.LoadLevel(3);
		var player = Scene.Player(new Vector3(0, 0, 0));
		// A hit of 9 leaves health at 1, above 0, so scene 3 stays; one more brings it to 0, which
		// loads scene 4.
		player.gameObject.SendMessage("HealthDecrease", 9);
		Run(2 / 60f);
		Assert.Equal(3, Application.loadedLevel);
		player.gameObject.SendMessage("HealthDecrease", 1);
		Run(2 / 60f);
		Assert.Equal(0, player.Health);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void Image_is_clear_without_a_sprite_and_opaque_with_one () {
		var image = Scene.Image();
		Run(1 / 60f);
		Assert.Equal(0, image.color.a);
		image.sprite = new Sprite();
		Run(1 / 60f);
		Assert.Equal(1, image.color.a);
	}

	[Fact]
	public void Cube_UVs_span_each_face_and_unit_scale_brings_back_the_shared_mesh () {
		var cube = Scene.Cube(new Vector3(0, 0, 0));
		cube.transform.localScale = new Vector3(3, 2, 4);
		Run(1 / 60f);
		var filter = cube.GetComponent<MeshFilter>();
		var uv = filter.sharedMesh.uv;
		// Each face's UVs span its scaled size: uv[3] is x by y, uv[17] is z by y and uv[5] is x
		// by z.
		Assert.Equal(new Vector2(3, 2), uv[3]);
		Assert.Equal(new Vector2(4, 2), uv[17]);
		Assert.Equal(new Vector2(3, 4), uv[5]);
		Assert.Equal(TextureWrapMode.Repeat, cube.GetComponent<Renderer>().sharedMaterial.mainTexture.wrapMode);
		cube.transform.localScale = Vector3.one;
		Run(1 / 60f);
		// A fresh primitive shares the one cube mesh, so back at unit scale the filter must point
		// at that same mesh again.
		Assert.Same(GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().sharedMesh, cube.GetComponent<MeshFilter>().sharedMesh);
	}
}
