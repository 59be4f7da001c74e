using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelTests
{
	static ZombieController Zombie (Vector3 at) => Object.Instantiate (Play.Find<ZombieSpawnController> ().Zombies[0], at, Quaternion.identity).GetComponent<ZombieController> ();

	// The player stands past the items: the bot runs after him over them, stops near him, then fights, reloads and heals
	[Fact]
	public void Job17_18_BotFollowsTakesItemsFiresReloadsAndHeals ()
	{
		Play.Level (0);
		PlayerController p = GameController.Player;
		AIController b = GameController.CPU;
		var w = b.GetComponent<AIWeaponController> ();
		p.transform.position = new Vector3 (31, 0, 0.5f);
		Game.Type ("300");
		Assert.InRange (Vector3.Distance (b.transform.position, p.transform.position), 2.5f, 3);
		// Job 18, the bot's part: the launcher and the kit it walked onto are its own and gone from the ground
		Assert.True (w.GetCurrentWeapon () == 9 && b.FirstAid.enabled);
		Assert.DoesNotContain (GameController.ItemArray, i => i.Name == "GrenadeLauncher" || i.Name == "FirstAid");
		var z = Zombie (b.transform.position + new Vector3 (0, 0, -8));
		Game.Type ("150");
		Assert.True (z.Health <= 0 && w.GetCurrentWeaponObject ().ClipSize < 4);
		Game.Type ("150");
		Assert.Equal (4, w.GetCurrentWeaponObject ().ClipSize);
		b.Health = 30;
		Game.Type ("160");
		Assert.True (b.Health == 100 && !b.GetHasFirstAid ());
	}

	// The bot swings its axe only once it faces the zombie behind it; each swing that lands takes 60 for "CPU"
	[Fact]
	public void Job13_BotTurnsToZombieThenStrikesForCpu ()
	{
		Play.Level (0);
		AIController b = GameController.CPU;
		var w = b.GetComponent<AIWeaponController> ();
		// With equal priorities, the axe the bot takes back after the bat is the weapon it holds
		foreach (var x in w.Weapons)
			x.Priority = 0;
		w.EnableWeapon (0);
		w.EnableWeapon (1);
		Assert.Equal (1, w.GetCurrentWeapon ());
		var z = Zombie (new Vector3 (0, 0, -5));
		int f = 0;
		for (; !w.IsWeaponAttacking () && f < 99; f++)
			Game.Type ("1");
		Assert.InRange (f, 10, 98);
		Assert.True (b.IsLookedAtZombie ());
		Game.Type ("150");
		Assert.True (z.Health == -20 && b.infectedKilled == 1);
	}

	// Beside Campaign_2's RouteBot the companion is the second survivor: the zombie behind it goes for it, and its axe's kill is its own
	[Fact]
	public void Job13_14_TheCompanionBesideTheRouteBotIsTheSecondSurvivor ()
	{
		Play.Level (2);
		var b = GameObject.Find ("BotPlayer").GetComponent<AIController> ();
		var z = Zombie (b.transform.position + new Vector3 (0, 0, -5));
		Game.Type ("1");
		Assert.True (Vector3.Distance (z.GetComponent<NavMeshAgent> ().destination, b.transform.position) < 0.1f);
		Game.Type ("100");
		Assert.True (z.Health <= 0 && b.infectedKilled == 1);
	}

	// Brought to 0 during its heal, the bot stays at 0, stands while the player goes and leaves the zombie passing it alone
	[Fact]
	public void Issue12_ABotAtNoHealthIsOutOfTheFight ()
	{
		Play.Level (0);
		AIController b = GameController.CPU;
		b.transform.position = GameObject.Find ("FirstAid").transform.position;
		b.Health = 30;
		Game.Type ("50");
		Assert.True (b.IsHealing ());
		b.Health = 0;
		Game.Type ("1");
		Vector3 at = b.transform.position;
		GameController.Player.transform.position = at + new Vector3 (0, 0, 8);
		var z = Zombie (at + new Vector3 (0, 0, -3));
		Game.Type ("200");
		Assert.True (b.Health == 0 && b.transform.position == at && z.Health == 100);
	}

	// Campaign_2's RouteBot walks its route; with the route off it makes for the player, on again it is back on the route
	[Fact]
	public void Job17_RouteBotFollowsItsRouteWhileUseWaypointsIsOn ()
	{
		Play.Level (2);
		var r = GameObject.Find ("RouteBot").GetComponent<AIController> ();
		var a = r.GetComponent<NavMeshAgent> ();
		var next = new Vector3 (-40, 0, 10);
		Game.Type ("100");
		Assert.True (r.transform.position.x < -37 && a.destination == next);
		r.SetUseWaypoints (false);
		Game.Type ("50");
		Assert.True (Vector3.Distance (a.destination, GameController.Player.transform.position) < 1);
		r.SetUseWaypoints (true);
		Game.Type ("1");
		Assert.Equal (next, a.destination);
	}

	[Fact]
	public void Job22_GateSwitchOpensTheGatesAndStartsAWave ()
	{
		Assert.Contains ("Prepare to battle with the horde!", Play.Level (0));
		Assert.Contains ("to open the gates", Game.Type ("80 Vertical=1"));
		var s = Play.Find<Canals01Switcher> ();
		var g = GameObject.Find ("Gates");
		Assert.DoesNotContain ("gates", Game.Type ("E"));
		Assert.True (s.GetComponent<AudioSource> ().isPlaying && g.GetComponent<Animator> ().IsTriggerSet ("Open") && s.GetComponent<Outline> () == null);
		Game.Type ("30");
		Assert.True (g.GetComponent<AudioSource> ().isPlaying);
		int n = GameController.ZombieArray.Count;
		Game.Type ("75");
		Assert.Equal (n, GameController.ZombieArray.Count);
		Game.Type ("10");
		Assert.True (GameController.ZombieArray.Count > n);
	}

	[Fact]
	public void Job23_RadioStartsTheBoatAndFourWaves ()
	{
		Play.Level (1);
		Assert.Contains ("to call rescuers", Game.Type ("80 Vertical=1"));
		// Lives through the waves
		GameController.Player.Health = 1e9f;
		Game.Type ("E");
		Assert.True (GameObject.Find ("Boat").GetComponent<Animator> ().IsTriggerSet ("Start"));
		int i = 0;
		foreach (int f in new[] { 100, 1120, 1230, 1230 }) {
			Game.Type (f + "");
			var before = GameController.ZombieArray.ToArray ();
			// The boat's clip event at 5 s removes the block
			Assert.Equal (i++ > 0, GameObject.Find ("Block") == null);
			Game.Type ("20");
			Assert.NotEmpty (GameController.ZombieArray.Except (before));
		}
	}

	// Frames of the next f in which the light is on, while the player fires
	static int Lit (GameObject light, int f) => Enumerable.Range (0, f).Count (_ => Game.Type ("1 Fire") != null && light.activeSelf);

	[Fact]
	public void Job24_MarkedZombieSetsOffTheCarAlarmAndTheBoss ()
	{
		Play.Level (2);
		GameController.Player.Health = 1e9f;
		var car = Play.Find<CarSignalization> ();
		Assert.InRange (Lit (car.Signal, 150), 1, 149);
		Assert.True (GameObject.Find ("MarkedZombie").GetComponent<ZombieController> ().Health <= 0);
		Game.Type ("50");
		Assert.True (car.GetComponent<AudioSource> ().isPlaying);
		Assert.InRange (Lit (car.Halos[0], 100), 1, 99);
		Game.Type ("250");
		// Long-lived: no body of the wave fades
		var wave = Object.FindObjectsOfType<ZombieController> ().Where (z => z.MaxHealth == 50).ToList ();
		Assert.True (wave.Count >= 15 && wave.All (z => z.GetComponent<TimedDestructor> () == null));
		foreach (var z in GameController.ZombieArray.ToArray ())
			z.ApplyDamage (1e3f, Vector3.zero, "Player");
		Game.Type ("30");
		var boss = GameObject.Find ("Monster").GetComponent<ZombieController> ();
		Assert.False (GameController.CPU.enabled || boss.SeeDistance > 0);
		Game.Type ("130");
		Assert.True (GameController.CPU.enabled && boss.SeeDistance > 1e9f);
		boss.ApplyDamage (1e3f, Vector3.zero, "Player");
		Game.Type ("95");
		Assert.True (car.Enabled);
		Game.Type ("10");
		Assert.False (car.Enabled || car.GetComponent<AudioSource> ().isPlaying);
		// With the route on again, the companion, which no route leads, follows the player
		Game.Type ("100 Horizontal=1");
		Assert.True (Vector3.Distance (GameController.CPU.transform.position, GameController.Player.transform.position) < 4);
	}

	// Campaign_2_1: the bot walks after the player past ActivateCamera, then to ActivateBoss, whose entrance puts the boss at BossPoint
	[Fact]
	public void Job25_24_CutsceneCameraThenBossEntrancePlacesTheBoss ()
	{
		Play.Level (3);
		var e = Play.Find<ActivateBoss> ().Monster;
		Game.Type ("60 Vertical=1");
		Assert.Equal ("Main Camera", Camera.main.name);
		Game.Type ("30 Vertical=1");
		Assert.Equal ("CutsceneCamera", Camera.main.name);
		// Job 24: the entrance's clip event (SetPosition) 2 s after it shows
		Game.Type ("110 Vertical=1");
		Assert.True (e.activeSelf);
		Game.Type ("100");
		var boss = GameController.ZombieArray.Last ();
		Assert.True (!e.activeSelf && boss.MaxHealth == 800 && Vector3.Distance (boss.transform.position, new Vector3 (0, 0, 25)) < 1);
	}

	[Fact]
	public void Job26_AmbientSoundsAndTheCirclingMarker ()
	{
		Play.Level (0);
		var s = Play.Find<SoundPlayer> ();
		var a = s.GetComponent<AudioSource> ();
		Assert.True (a.clip == s.StartSound && a.isPlaying && s.transform.GetChild (0).GetComponent<AudioSource> ().isPlaying);
		var m = Play.Find<SafeZoneRotation> ().transform;
		Vector3 at = m.position;
		int plays = 0;
		for (bool was = true; Time.time < 16; was = a.isPlaying) {
			Game.Type ("1");
			if (a.isPlaying && !was)
				plays++;
		}
		Assert.True (plays >= 2 && s.Sounds.Contains (a.clip));
		Vector3 d = m.position - m.parent.position;
		d.y = 0;
		Assert.True (m.position != at && Mathf.Abs (d.magnitude - 7) < 0.01f);
	}
}
