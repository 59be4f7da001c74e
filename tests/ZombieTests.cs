using UnityEngine;
using Xunit;

// Bullets, melee, zombies, waves and far zombies
public class ZombieTests
{
	static PlayerController P => GameController.Player;

	// A zombie (or boss) from the scene's prefab at x, z
	static ZombieController Spawn (float x, float z, bool boss = false)
	{
		var w = Play.Find<ZombieSpawnController> ();
		return Object.Instantiate (boss ? w.Bosses[0] : w.Zombies[0], new Vector3 (x, 0, z), Quaternion.identity).GetComponent<ZombieController> ();
	}

	static ZombieController Ahead (float d) => Spawn (P.transform.position.x + P.transform.forward.x * d, P.transform.position.z + P.transform.forward.z * d);

	static void KillAll ()
	{
		foreach (var z in GameController.ZombieArray.ToArray ())
			z.ApplyDamage (500, Vector3.zero, "Player");
	}

	[Fact]
	public void Job12_BulletHitsFirstZombieMineHitsAllNear ()
	{
		Play.Level (0, 0);
		// Onto the pistol, then a shot at two zombies in a row
		Game.Type ("30 Horizontal=1");
		ZombieController a = Ahead (5), b = Ahead (8);
		Game.Type ("Fire");
		Game.Type ("5");
		Assert.Equal (80, a.Health);
		Assert.Equal (100, b.Health);
		Assert.Null (Play.Find<Bullet> ());

		// On the grenade launcher; its mine goes off at the first zombie
		P.transform.position = new Vector3 (24, 0, 0);
		Game.Type ("");
		ZombieController c = Ahead (4), d = Ahead (12), e = Ahead (30);
		Game.Type ("Fire");
		Game.Type ("40");
		Assert.True (c.Health < d.Health && d.Health < 100);
		Assert.Equal (100, e.Health);
		Assert.Null (Play.Find<Bullet> ());
	}

	[Fact]
	public void Job13_AxeSwingHitsZombiesNearContactOnce ()
	{
		Play.Level (0, 0);
		// a runs into reach during the swing; b is within 3 units of the contact, c far
		ZombieController a = Spawn (0, 3), b = Spawn (1.5f, 4.5f), c = Spawn (6, 6);
		Game.Type ("Fire");
		Game.Type ("14");
		Assert.Equal (new[] { 40f, 40f, 100f }, new[] { a.Health, b.Health, c.Health });
		// A second contact in the same swing
		c.transform.position = new Vector3 (-1, 0, 1.5f);
		Game.Type ("");
		Assert.Equal (100, c.Health);
	}

	[Fact]
	public void Job14_ZombieChasesAttacksAndDies ()
	{
		Play.Level (0);
		PlayerBase bot = GameController.CPU;
		// Nearer the bot than the player
		var z = Spawn (-6, -2);
		bool destroyed = false;
		z.OnDestroy += () => destroyed = true;
		Game.Type ("30");
		Assert.Equal (-2, z.transform.position.z, 2);
		Assert.True (z.transform.position.x > -5);
		// The bot's axe kills it
		Game.Type ("40");
		Assert.True (destroyed && bot.infectedKilled == 1 && P.infectedKilled == 0);
		Assert.DoesNotContain (z, GameController.ZombieArray);
		// One in the player's reach
		Spawn (0, 1.5f);
		Game.Type ("");
		Assert.Equal (90, P.Health);
		Assert.Equal (10, P.damageReceived);
		Game.Type ("10");
		Assert.True (P.transform.position.z < -1);
		// The body fades, then is removed
		Game.Type ("190");
		Assert.True (z && z.GetComponent<Renderer> ().materials[0].color.a < 1);
		Game.Type ("60");
		Assert.False (z);
	}

	[Fact]
	public void Job15_WavesSpawnNearOutOfSightAndForcedWaveEnds ()
	{
		Play.Level (0, 0);
		var waves = Play.Find<ZombieSpawnController> ();
		// The first group, at a spawner behind the camera
		for (int i = 0; i < 600 && GameController.ZombieArray.Count < 3; i++)
			Game.Type ("");
		Vector3 at = GameController.ZombieArray[2].transform.position;
		Assert.Contains (Object.FindObjectsOfType<ZombieSpawner> (), s => s.transform.position == at);
		Assert.True (Vector3.Distance (at, P.transform.position) <= 15 && at.z < Camera.main.transform.position.z);
		Game.Type ("50");
		Assert.InRange (GameController.ZombieArray.Count - 2, 2, 5);
		KillAll ();
		// Where the near spawners are in the camera's sight no group comes
		P.transform.position = new Vector3 (0, 0, 30);
		Game.Type ("600");
		Assert.Empty (GameController.ZombieArray);
		P.transform.position = Vector3.zero;

		// A forced wave with its own health and long life, as the car alarm starts it
		bool ended = false;
		waves.OnInfectionEnd += () => ended = true;
		waves.ForceInfection (Object.FindObjectsOfType<ZombieSpawner> (), 30, 70, 50, true);
		Game.Type ("150");
		Assert.True (waves.transform.Find ("Music").GetComponent<AudioSource> ().isPlaying);
		Assert.False (ended);
		for (int i = 0; i < 100 && !ended; i++) {
			KillAll ();
			Game.Type ("10");
		}
		Assert.True (ended);
		// Once the wave's last zombies are down, the next timed group (no boss here) is an ordinary one
		for (int i = 0; i < 40; i++) {
			KillAll ();
			Game.Type ("10");
		}
		waves.Bosses = new GameObject[0];
		for (int i = 0; i < 600 && GameController.ZombieArray.Count == 0; i++)
			Game.Type ("");
		Assert.NotEmpty (GameController.ZombieArray);
		Assert.All (GameController.ZombieArray, z => Assert.True (z.MaxHealth != 50 && z.GetComponent<TimedDestructor> () != null));
	}

	[Fact]
	public void Job16_FarZombieOffUntilPlayerNear ()
	{
		Play.Level (0, 0);
		var far = GameController.ZombieArray.Find (z => z.name == "FarZombie").gameObject;
		Assert.False (far.activeSelf);
		Game.Type ("60 Horizontal=1");
		Assert.True (far.activeSelf);
		Game.Type ("60 Horizontal=-1");
		Assert.False (far.activeSelf);
	}

	[Fact]
	public void Zombie_HitAlarmsDiesOnceBossDamageCounts ()
	{
		Play.Level (0, 0);
		// Beyond its SeeDistance: it doesn't come until hit
		var z = Spawn (0, -30);
		int destroyed = 0;
		z.OnDestroy += () => destroyed++;
		Game.Type ("50");
		float at = z.transform.position.z;
		Assert.True (at < -28);
		// Hit, it loses health, is pushed, and comes at the player
		z.ApplyDamage (60, -Vector3.forward, "Player");
		Assert.Equal (40, z.Health);
		Assert.Equal (at - 1, z.transform.position.z, 3);
		Game.Type ("50");
		Assert.True (z.transform.position.z > at + 2);
		// Killed once: a second blow after death counts nothing
		z.ApplyDamage (60, Vector3.zero, "Player");
		z.ApplyDamage (60, Vector3.zero, "Player");
		Assert.Equal (1, P.infectedKilled);
		Assert.Equal (1, destroyed);
		Assert.Equal (0, P.bossesDamage);
		Spawn (0, -40, true).ApplyDamage (30, Vector3.zero, "Player");
		Assert.Equal (30, P.bossesDamage);
	}
}
