/*
 * Tests of the player's side of a level, run in the live game. Each test first builds its start
 * with Play.Menu or Play.Level, then feeds input through Game.Type and asserts on the screen text
 * it returns and on scene objects. The static accessors re-read the scene on every use, so they
 * follow whatever level is loaded and can only be used once a test has started one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's side of a level: its start, hints, moving and shooting, items, pause, game over and level end
public class PlayerTests
{
	static PlayerController P => GameController.Player;
	static WeaponController Gun => P.GetComponent<WeaponController> ();
	static WeaponController.Weapon[] W => Gun.Weapons;
	static int Bullets => Object.FindObjectsOfType<Bullet> ().Length;
	/// <summary>
	/// Found only while the reload or healing bar is shown; once the bar is gone, GameObject.Find
	/// returns null and reading this throws.
	/// </summary>
	static Image Bar => GameObject.Find ("ReloadBar_empty").transform.Find ("ReloadBar").GetComponent<Image> ();

	// Puts the player at x, z (instead of a long walk) and types the line
	static string At (float x, float z, string line)
	{
		// Teleports the player rather than walking there, and y is always set to 0, so the line
		// that follows runs from that spot.
		P.transform.position = new Vector3 (x, 0, z);
		return Game.Type (line);
	}

	/// <summary>
	/// Uses its own menu steps instead of Play.Level so it can stop partway through the loading
	/// screen; Character=1 gives the player Anna and the bot Dean, and Survivors keeps its menu
	/// default.
	/// </summary>
	[Fact]
	public void Job08_LevelStartHoldsTimeThenSpawnsSurvivors ()
	{
		Play.Menu ();
		Game.Type ("select:Campaign=0 select:Character=1");
		Game.Type ("click:StartCampaign");
		Game.Type ("60");
		Vector3 start = P.transform.position;
		Assert.Contains ("Loading...", Game.Type ("55 Horizontal=1"));
		Assert.True (Time.timeScale == 0 && !GameController.IsLevelLoaded ());
		Assert.InRange (Play.Find<Loading> ().GetComponent<Image> ().color.a, 0.01f, 0.9f);
		Assert.Equal (start, P.transform.position);
		Assert.DoesNotContain ("Loading...", Game.Type ("10"));
		Assert.True (Time.timeScale == 1 && GameController.IsLevelLoaded ());
		Assert.NotNull (GameObject.Find ("Player").transform.Find ("Anna"));
		Assert.NotNull (GameObject.Find ("BotPlayer").transform.Find ("Dean"));
		Assert.Equal (100, Camera.main.layerCullDistances[14]);
		Assert.True (Camera.main.layerCullSpherical);
	}

	[Fact]
	public void Job09_HintsForMovingThenForSwitchingWeapon ()
	{
		// The moving hint shows when the level starts and is gone 400 steps later, while standing
		// at x=3 shows the switch hint.
		Assert.Contains ("for moving", Play.Level (0));
		Assert.DoesNotContain ("for moving", Game.Type ("400"));
		Assert.Contains ("to switch weapon", At (3, 0, "1"));
	}

	[Fact]
	public void Job10_MoveAndTurnToTheCrosshair ()
	{
		Play.Level (0);
		Game.Type ("10 Horizontal=-1 Vertical=1");
		Assert.True (P.transform.position.x < -0.6f && P.transform.position.z > 0.6f);
		Transform cross = GameObject.Find ("Crosshair(Clone)").transform;
		// The crosshair follows the pointer and the player turns toward it: with the pointer at
		// x=1000 both point to +x, and at x=200 both point to -x.
		Game.Type ("mouse=1000,360");
		Assert.True (cross.position.x > 0.5f && P.transform.forward.x > 0.8f);
		Game.Type ("mouse=200,360");
		Assert.True (cross.position.x < -0.5f && P.transform.forward.x < -0.8f);
	}

	[Fact]
	public void Job11_ShootReloadAndSwitchWeapon ()
	{
		// Zero survivors means there is no bot; 60 steps to the right reach slot 3, whose label
		// shows clip/reserve as 6/24.
		Play.Level (0, 0);
		Assert.Contains ("text: 6/24", Game.Type ("60 Horizontal=1"));
		Vector3 muzzle = W[3].Model.transform.Find ("Muzzle").position;
		Game.Type ("Fire");
		Bullet b = Play.Find<Bullet> ();
		Assert.True (b.Damage == 50 && Vector3.Distance (b.transform.position, muzzle) < 0.01f);
		Assert.NotNull (GameObject.Find ("MuzzleFlash(Clone)"));
		// One shot takes the clip from 6 to 5; a reload then refills it to 6 by drawing just one
		// round, taking the reserve from 24 to 23.
		Assert.Contains ("text: 5/24", Game.Type ("45 Reload"));
		Assert.InRange (Bar.fillAmount, 0.5f, 0.8f);
		Assert.Contains ("text: 6/23", Game.Type ("30"));
		Assert.Null (GameObject.Find ("ReloadBar_empty"));
		W[3].ClipSize = 1;
		Game.Type ("Fire");
		Game.Type ("45");
		Assert.True (Gun.IsWeaponReloading ());
		Image icon = GameObject.Find ("WeaponCanvasIcon").GetComponent<Image> ();
		Assert.Equal ("Magnum", icon.sprite.name);
		// Switching during the reload picks the axe, whose label shows no count, and the Magnum
		// moves to the second icon.
		Assert.Contains ("text: ∞", Game.Type ("2 SwitchWeapon"));
		Assert.Equal ("Axe", icon.sprite.name);
		Assert.Equal ("Magnum", GameObject.Find ("WeaponCanvasIcon_2").GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void Job18_ItemsGiveAWeaponAmmoAndAKitThatHeals ()
	{
		Play.Level (0, 0);
		Item pistol = GameObject.Find ("Pistol").GetComponent<Item> ();
		Game.Type ("30 Horizontal=1");
		// After pickup the Item compares equal to null because it was destroyed, and it is also
		// gone from ItemArray.
		Assert.True (W[2].Enabled && pistol == null && !GameController.ItemArray.Contains (pistol));
		W[2].Clips = 0;
		At (30, 0, "1");
		Assert.Equal (48, W[2].Clips);
		At (27, 0, "1");
		Assert.True (P.GetHasFirstAid () && GameObject.Find ("FirstAid") == null);
		// Healing takes about 155 steps: after 75 the health is still 40 with the bar partly
		// filled, and after 80 more it is 100 and the kit is used up.
		P.Health = 40;
		Game.Type ("75");
		Assert.True (P.IsHealing () && P.Health == 40);
		Assert.InRange (Bar.fillAmount, 0.3f, 0.7f);
		Game.Type ("80");
		Assert.True (P.Health == 100 && !P.GetHasFirstAid ());
	}

	[Fact]
	public void Job19_EscapePausesAndContinueResumes ()
	{
		Play.Level (0);
		Assert.Contains ("Continue", Game.Type ("Escape"));
		Assert.True (Time.timeScale == 0 && AudioListener.pause && Cursor.visible);
		// The pause holds the sounds: the level's 3 s start sound goes on after a 32 s pause
		Game.Type ("1600");
		Assert.DoesNotContain ("Continue", Game.Type ("click:Continue"));
		Assert.True (Time.timeScale == 1 && !AudioListener.pause && !Cursor.visible);
		Assert.True (Play.Find<SoundPlayer> ().GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void Job20_GameOverBlursThenRestartLoadsTheLevel ()
	{
		Play.Level (0);
		Blur2RT blur = Play.Find<Blur2RT> ();
		P.Health = 0;
		// For the first 10 steps after death only the blur runs, with time still going; the
		// game-over screen and time stop come later.
		Assert.DoesNotContain ("Game over", Game.Type ("10"));
		Assert.True (blur.enabled && blur.blurSize > 3 && Time.timeScale == 1);
		Assert.Contains ("Game over", Game.Type ("30"));
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Loading...", Game.Type ("click:Restart"));
		Assert.Equal (100, Play.Find<PlayerController> ().Health);
	}

	[Fact]
	public void Job21_SafeZoneShowsStatisticsAndNextLevel ()
	{
		Play.Level (0);
		// The bot's figures appear in the second column of the statistics row, after the player's
		// own.
		P.infectedKilled = 3;
		AIController bot = GameObject.Find ("BotPlayer").GetComponent<AIController> ();
		bot.bossesDamage = 40;
		bot.damageReceived = 15;
		Assert.Contains ("You | Anna | InfectedKilled | 3 | 0 | DamageToBosses | 0 | 40 | DamageReceived | 0 | 15 | TimePassed | 0:01", At (0, 55, "40"));
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("== Campaign_1_2 ==", Game.Type ("click:NextLevel"));
		Play.Level (7);
		At (0, 55, "40");
		Assert.False (GameObject.Find ("NextLevel").GetComponent<Button> ().interactable);
	}

	[Fact]
	public void Issue7_WithoutASurvivorTheStatisticsShowThePlayersFigures ()
	{
		Play.Level (0, 0);
		Assert.Null (GameObject.Find ("BotPlayer"));
		Assert.Null (GameObject.Find ("HealthBar2_canvas"));
		P.damageReceived = 15;
		Assert.Contains ("DamageReceived | 15 | TimePassed | 0:01", At (0, 55, "40"));
	}

	[Fact]
	public void TheSwitchTriggerIsSetOnEnterAndClearedOnLeave ()
	{
		Play.Level (0, 0);
		Assert.Contains ("to open the gates", Game.Type ("60 Vertical=1"));
		Assert.Equal (Play.Find<Canals01Switcher> (), P.GetLastTrigger ());
		Assert.Contains ("Prepare to battle with the horde!", Game.Type ("40 Vertical=-1"));
		Assert.Null (P.GetLastTrigger ());
	}

	[Fact]
	public void SameTypeReplacesSecondKitLiesAndHealingBlocksFireAndReload ()
	{
		Play.Level (0, 0);
		// A second kit is copied into the scene, so one kit should still lie there after the
		// player picks one up.
		Object.Instantiate (GameObject.Find ("FirstAid"));
		Game.Type ("60 Horizontal=1");
		// Picking up slot 3 disables slot 2 but leaves slot 1 enabled.
		Assert.True (W[3].Enabled && !W[2].Enabled && W[1].Enabled);
		Game.Type ("Fire");
		P.Health = 40;
		At (27, 0, "50");
		Assert.Single (GameController.ItemArray, i => i.ItemType == Item.ItemClassType.FirstAid);
		Assert.NotNull (GameObject.Find ("FirstAid"));
		Assert.True (P.IsHealing () && W[3].ClipSize == 5);
		int n = Bullets;
		// While healing, neither Fire nor Reload has any effect: no new bullet appears, the clip
		// stays at 5, and no reload starts.
		Game.Type ("Fire Reload");
		Assert.True (Bullets == n && W[3].ClipSize == 5 && !Gun.IsWeaponReloading ());
	}
}
