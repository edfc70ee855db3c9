/*
 * Drives whole play sessions in the test scene and checks gameplay by what becomes visible:
 * zombies rising from pentacles, kill counts and trophy ids, slow motion, ragdolls and decals,
 * player input, health and death. Each test prepares players through PlayMulti, advances simulated
 * time with Scene.Run, Host.Frame, Hold or Press, and then inspects the scene, the static Time
 * values and the recorded trophies and scores. Objects that are destroyed compare equal to null,
 * so a test keeps its own references to check that something is gone. A test that needs a fresh
 * scene calls Scene.Load followed by one Host.Frame before it plays again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest
{
	/// <summary>
	/// Each access searches the active objects again, so a read always shows the zombies that exist
	/// at that moment, including ones that are still rising.
	/// </summary>
	static Zombie[] Zombies => GameObject.FindGameObjectsWithTag("Zombie").Select(z => z.GetComponent<Zombie>()).ToArray();

	[Fact]
	public void SpawnerRaisesZombiesFromPentaclesUpToTheMaximum()
	{
		// The timeline is cumulative. At 4.9 s nothing is drawn yet. At 5.25 s a pentacle is
		// fading, with _Cutoff strictly inside the range. At 5.65 s one disabled zombie is rising
		// below ground. At 7.15 s the pentacles are gone and the cap of two zombies stand enabled
		// at y 0.
		PlayMulti();
		Scene.spawner.maxZombies = 2;
		Scene.Run(4.9f);
		Assert.Empty(Object.FindObjectsOfType<Renderer>());
		Scene.Run(0.35f);
		Material pentacle = Object.FindObjectsOfType<Renderer>().First().material;
		Assert.InRange(pentacle.GetFloat("_Cutoff"), 0.11f, 0.99f);
		Scene.Run(0.4f);
		Zombie rising = Zombies.Single();
		Assert.False(rising.enabled);
		Assert.InRange(rising.transform.position.y, -1.69f, -0.01f);
		Scene.Run(1.5f);
		Assert.Empty(Object.FindObjectsOfType<Renderer>());
		Assert.Equal(2, Zombies.Length);
		Assert.All(Zombies, z => Assert.True(z.enabled && z.transform.position.y == 0));

		// The Collision holds one default contact, with zero point and zero normal. That is enough
		// for GetShot to count a kill. Three seconds later the count is back at two, so the
		// spawner has refilled up to maxZombies.
		Zombies[0].GetShot(new Collision { contacts = new ContactPoint[1] });
		Assert.Equal(1, ZombieSpawner.instance.zombiesKilled);
		Scene.Run(3);
		Assert.Equal(2, Zombies.Length);
	}

	[Fact]
	public void KillsGiveTrophiesAndASevenKillComboSlowsTime()
	{
		PlayMulti();
		ZombieSpawner spawner = ZombieSpawner.instance;
		// Six deaths in a row are one short of a combo, so after 0.3 s timeScale is still 1.
		for (int i = 0; i < 6; i++)
			spawner.ZombieDied();
		Scene.Run(0.3f);
		Assert.Equal(1, Time.timeScale);

		Scene.Load();
		Host.Frame();
		PlayMulti();
		// The spawner is read again because the earlier instance belonged to the scene that was
		// unloaded.
		spawner = ZombieSpawner.instance;
		// Starting from 43, seven deaths reach 50. Trophy 19955 is then unlocked and 19956 is not.
		// Later, 149 plus one death reaches 150 and unlocks 19956, and 299 plus one reaches 300
		// and unlocks 19957 and 19960.
		spawner.zombiesKilled = 43;
		for (int i = 0; i < 7; i++)
			spawner.ZombieDied();
		Assert.Contains(19955u, GJAPI.Trophies.unlocked);
		Assert.DoesNotContain(19956u, GJAPI.Trophies.unlocked);
		Scene.Run(0.3f);
		// The combo halves both values: timeScale goes to 0.5 and fixedDeltaTime goes from 0.02 to
		// 0.01. After 7.1 s more, both are back at 1 and 0.02.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		Scene.Run(7.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);

		spawner.zombiesKilled = 149;
		spawner.ZombieDied();
		Assert.Contains(19956u, GJAPI.Trophies.unlocked);
		Assert.DoesNotContain(19957u, GJAPI.Trophies.unlocked);
		spawner.zombiesKilled = 299;
		spawner.ZombieDied();
		Assert.Contains(19957u, GJAPI.Trophies.unlocked);
		Assert.Contains(19960u, GJAPI.Trophies.unlocked);
	}

	[Fact]
	public void ZombieChasesTheNearerPlayerAndDiesOnceInPieces()
	{
		Controls[] players = PlayMulti();
		// After one second the zombie spawned at (3, 0, 6) is more than 0.8 units nearer to
		// players[1]. Its forward is within about 25 degrees of that player, since the cosine is
		// above 0.9.
		Zombie zombie = Spawn(Scene.spawner.zombies[0], new Vector3(3, 0, 6)).GetComponent<Zombie>();
		Scene.Run(1);
		Vector3 toPlayer = players[1].transform.position - zombie.transform.position;
		Assert.True(toPlayer.magnitude < Vector3.Distance(new Vector3(3, 0, 6), players[1].transform.position) - 0.8f);
		Assert.True(Vector3.Dot(zombie.transform.forward, toPlayer.normalized) > 0.9f);
		Assert.True(zombie.GetComponent<Animator>().GetBool("Walking"));

		// The zombie is put 3 units ahead of player 0 along +z and disabled so that it stays in
		// the line of fire. Its ragdolls are saved first because the zombie reads as null once it
		// is destroyed.
		zombie.transform.position = players[0].transform.position + new Vector3(0, 0, 3);
		zombie.enabled = false;
		GameObject[] ragdolls = zombie.ragdolls;
		players[0].GetComponentInChildren<Weapon>().Shoot();
		Scene.Run(0.3f);
		Assert.True(zombie == null);
		Assert.Equal(1, ZombieSpawner.instance.zombiesKilled);
		// The pieces are detached, on layer 9, collidable, thrown along +z away from the shooter,
		// and each one bleeds.
		Assert.All(ragdolls, r => Assert.True(r.layer == 9 && r.transform.parent == null && r.GetComponent<Collider>().enabled));
		Assert.All(ragdolls, r => Assert.True(r.GetComponent<Rigidbody>().velocity.z > 0));
		Assert.All(ragdolls, r => Assert.NotNull(r.GetComponentInChildren<Bleeding>()));
		// Counted from the shot: a ground decal exists by 0.8 s, bleeding has stopped by 1.4 s,
		// and decals and ragdolls are gone by 4.9 s.
		Scene.Run(0.5f);
		Assert.Contains(Object.FindObjectsOfType<Renderer>(), r => r.gameObject.name == "Decal" && r.transform.position.y < 0.01f);
		Scene.Run(0.6f);
		Assert.Empty(Object.FindObjectsOfType<Bleeding>());
		Scene.Run(3.5f);
		Assert.DoesNotContain(Object.FindObjectsOfType<Renderer>(), r => r.gameObject.name == "Decal");
		Assert.True(ragdolls.All(r => r == null));
	}

	[Theory]
	[InlineData(10, true)]
	[InlineData(2, false)]
	public void AFastRagdollKillsAZombie(float speed, bool killed)
	{
		PlayMulti();
		// The zombie is disabled and the ragdoll has gravity off. The 0.3 cube therefore flies
		// straight along +z at y 1 from z 7.2 toward the zombie at z 8, and only its speed differs
		// between the two cases.
		Zombie zombie = Spawn(Scene.spawner.zombies[0], new Vector3(0, 0, 8)).GetComponent<Zombie>();
		zombie.enabled = false;
		GameObject ragdoll = new GameObject("Ragdoll") { layer = 9 };
		ragdoll.transform.position = new Vector3(0, 1, 7.2f);
		ragdoll.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		Rigidbody body = ragdoll.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(0, 0, speed);
		Scene.Run(0.3f);
		Assert.Equal(killed, zombie == null);
	}

	[Fact]
	public void KeyboardGamepadAndAIMoveAimAndShoot()
	{
		Controls[] players = PlayMulti();
		Controls p1 = players[0], p2 = players[1];
		Weapon w1 = p1.GetComponentInChildren<Weapon>(), w2 = p2.GetComponentInChildren<Weapon>();
		p1.controls = Controls.ControlsMode.Keyboard;
		// Over 25 frames, Horizontal moves player 1 along +x and a mouse 100 pixels above player 1
		// turns the upper body toward +z. On the gamepad, Vertical2 moves player 2 toward -z and
		// Horizontal3 aims it along +x.
		Vector3 start = p1.transform.position, screen = Camera.main.WorldToScreenPoint(start);
		Hold(25, () =>
		{
			Input.axes["Horizontal"] = 1;
			Input.mousePosition = screen + new Vector3(0, 100, 0);
			Input.axes["Vertical2"] = 1;
			Input.axes["Horizontal3"] = 1;
		});
		Assert.True(p1.transform.position.x > start.x + 0.3f && p1.GetComponent<Animator>().GetBool("Walking"));
		Assert.True(p1.troncHaut.forward.z > 0.9f);
		Assert.True(p2.transform.position.z < -0.3f);
		Assert.True(p2.troncHaut.forward.x > 0.9f);
		p1.transform.position = new Vector3(10, 0, 0);
		// Even far from the start, at x 10, a cursor only 15 pixels above the player still aims
		// almost exactly along +z.
		Hold(2, () => Input.mousePosition = Camera.main.WorldToScreenPoint(p1.transform.position) + new Vector3(0, 15, 0));
		Assert.True(p1.troncHaut.forward.z > 0.99f);
		// One click and one gamepad shot each spend a clip, leaving 1 of the 2.
		Press(KeyCode.Mouse0);
		Hold(1, () => Input.buttonsDown.Add("JoyShoot"));
		Assert.Equal(1, w1.clips);
		Assert.Equal(1, w2.clips);

		Scene.Load();
		Host.Frame();
		Scene.menu.Solo();
		Scene.PlayIntro();
		// All zombies are removed first. The AI then has no target for a second, so it stays still
		// and keeps both clips. One zombie at (0, 0, 8) makes it move and fire.
		foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie"))
			Object.Destroy(zombie);
		Host.Frame();
		Host.Frame();
		Controls ai = Players[1];
		Weapon weapon = ai.GetComponentInChildren<Weapon>();
		weapon.clips = 2;
		Vector3 aiStart = ai.transform.position;
		Scene.Run(1);
		Assert.Equal(aiStart, ai.transform.position);
		Assert.Equal(2, weapon.clips);
		Spawn(Scene.spawner.zombies[0], new Vector3(0, 0, 8));
		Scene.Run(1);
		Assert.True(Vector3.Distance(aiStart, ai.transform.position) > 0.1f);
		Assert.True(weapon.clips < 2);
	}

	[Fact]
	public void HealthBarFollowsAndTouchingZombiesAndBulletsHurt()
	{
		Controls[] players = PlayMulti();
		Controls p1 = players[0];
		// Assert.Equal goes through Vector2.Equals, which uses the tolerant == operator.
		Vector2 viewport = Camera.main.WorldToViewportPoint(p1.transform.position);
		Assert.Equal(viewport, UI.instance.pv[0].anchorMin);
		Assert.Equal(viewport, UI.instance.pv[0].anchorMax);

		// The zombie is disabled so it stays on the player. One second of contact takes PV from 20
		// to about 15, and the bar's fill shows PV / 20.
		GameObject zombie = Spawn(Scene.spawner.zombies[0], p1.transform.position);
		zombie.GetComponent<Zombie>().enabled = false;
		Scene.Run(1);
		Assert.InRange(p1.PV, 14.8f, 15.2f);
		Assert.True(p1.Bleed.enableEmission);
		Assert.Equal(p1.PV / 20, UI.instance.pvFill[0].fillAmount, 4);
		Object.Destroy(zombie);
		Scene.Run(0.1f);
		Assert.False(p1.Bleed.enableEmission);

		float pv = p1.PV;
		GameObject bullet = Scene.menu.playersPrefabsM[0].GetComponentInChildren<Weapon>().prefabBullet;
		// A bullet started 2 units behind and 1 up costs player 1 exactly 1.45 PV and leaves
		// player 2 at 20.
		Spawn(bullet, p1.transform.position + new Vector3(0, 1, -2));
		Scene.Run(0.3f);
		Assert.Equal(pv - 1.45f, p1.PV, 3);
		Assert.Equal(20, players[1].PV);
	}

	[Fact]
	public void DeathStopsTimeShowsAndPostsTheScoreThenReloads()
	{
		Controls[] players = PlayMulti();
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		int level = Host.levelsLoaded;
		// The second drop below zero must not add to the death's effects. The unlocked list holds
		// exactly 19954 and 19959, in that order.
		players[0].PV = 0;
		players[0].PV -= 5;
		Assert.Equal(new uint[] { 19954, 19959 }, GJAPI.Trophies.unlocked);
		Assert.Equal(0, Time.timeScale);
		Assert.All(players, p => Assert.False(p.enabled));
		Assert.True(UI.instance.scorePanel.activeSelf);
		Assert.Contains("male", UI.instance.scoreText.text);
		GJScores.Entry score = GJAPI.Scores.table.Single();
		// With no user name, the posted score is 0 followed by two lowercase words, and it is
		// filed under the guest name Guest.
		Assert.Matches("^0 [a-z]+ [a-z]+$", score.score);
		Assert.Equal("Guest", score.guest);

		// The level does not reload by itself within 4.9 s. Holding the mouse button then reloads
		// it exactly once, prints the leaderboard and restores timeScale to 1.
		Scene.Run(4.9f);
		Assert.Equal(level, Host.levelsLoaded);
		Hold(20, () => Input.keysDown.Add(KeyCode.Mouse0));
		Assert.Equal(level + 1, Host.levelsLoaded);
		Assert.Contains("Leaderboard:", output.ToString());
		Assert.False(GJAPIHelper.Scores.shown);
		Assert.Equal(1, Time.timeScale);

		GameJoltAPIManager.manager.userName = "Alice";
		players = PlayMulti();
		players[1].PV = 0;
		Assert.Null(GJAPI.Scores.table.Last().guest);

		Scene.Load();
		Host.Frame();
		players = PlayMulti();
		// With the cheater flag set, a death posts nothing, so the table stays at two entries.
		SelsaNiaCheatCode.cheater = true;
		players[1].PV = 0;
		Assert.Equal(2, GJAPI.Scores.table.Count);
	}

	[Fact]
	public void WeaponFiresAFanAndReloadsAfterTwoShots()
	{
		Weapon weapon = PlayMulti()[0].GetComponentInChildren<Weapon>();
		// The second Shoot comes at once and fires nothing. Five bullets fan out at 350, 355, 0, 5
		// and 10 degrees. Because of the % 360 after rounding, a yaw of 360 reads as 0.
		weapon.Shoot();
		weapon.Shoot();
		Bullet[] bullets = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(new float[] { 350, 355, 0, 5, 10 }, bullets.Select(b => (float)System.Math.Round(b.transform.rotation.eulerAngles.y) % 360));
		Assert.Equal(1, weapon.clips);
		AudioSource shot = weapon.GetComponent<AudioSource>();
		Assert.True(shot.isPlaying && shot.clip == weapon.shootSound);

		Scene.Run(0.26f);
		// The middle bullet covers more than 4 units in 0.26 s, which is over about 15 units per
		// second.
		Assert.True(bullets[2].transform.position.z > 4);
		// The third shot empties the weapon and adds a second AudioSource. The reload sound plays
		// by 0.2 s, both clips are back by 1.3 s, and every bullet is gone by 1.8 s.
		weapon.Shoot();
		Assert.Equal(0, weapon.clips);
		Assert.Equal(2, weapon.GetComponents<AudioSource>().Length);
		Scene.Run(0.2f);
		Assert.Contains(weapon.GetComponents<AudioSource>(), a => a.isPlaying && a.clip == weapon.reloadSound);
		Assert.Equal(0, weapon.clips);
		Scene.Run(1.1f);
		Assert.Equal(2, weapon.clips);
		Scene.Run(0.5f);
		Assert.True(bullets.All(b => b == null));

		Weapon.cheat = true;
		// With the cheat on, two shots 0.3 s apart leave the clip count at 2.
		weapon.Shoot();
		Scene.Run(0.3f);
		weapon.Shoot();
		Assert.Equal(2, weapon.clips);
	}

	[Fact]
	public void CheatCodeGivesInfiniteAmmoWithinTenSeconds()
	{
		PlayMulti();
		KeyCode right = KeyCode.RightArrow, left = KeyCode.LeftArrow, up = KeyCode.UpArrow, down = KeyCode.DownArrow;
		// The same keys fail when a 10 s pause splits them. The second attempt has right, right,
		// left, left, up, down, up, down and Return at its end, and it succeeds even after the
		// stray leading keys.
		Press(right, right, left, left, up, down, up, right, left, left, up, down, up, down);
		Press(right);
		Scene.Run(10);
		Press(right, left, left, up, down, up, down, KeyCode.Return);
		Assert.False(SelsaNiaCheatCode.cheater);

		Press(right, right, up, right, right, left, left, up, down, up, down, KeyCode.Return);
		Assert.True(SelsaNiaCheatCode.cheater && Weapon.cheat);
		Assert.Contains(19961u, GJAPI.Trophies.unlocked);
	}
}
