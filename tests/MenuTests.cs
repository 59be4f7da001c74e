/*
 * Drives the game's menus through scripted input and checks what each step leaves behind.
 * Play.Start, Play.Menu or Play.Level sets up the scene. Game.Type runs a script of frame counts,
 * key names and click:, select: and drag: commands, and returns the printed output. Asserts then
 * read the scene's objects, the GameController statics and the stubbed QualitySettings,
 * AudioListener, Cursor and Time values. These static values carry over between calls inside a
 * test, so the order of the calls matters.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests
{
	[Fact]
	public void Job1_IntroVideoPlaysUntilItEndsOrAClickThenTheMenuLoads ()
	{
		Play.Start ();
		// The next check, 20 frames later, brackets the switch to the menu: after 490 frames the
		// intro still shows, after 510 the menu does.
		Assert.StartsWith ("== Intro ==", Game.Type ("490"));
		Assert.True (((MovieTexture)Play.Find<VideoPlayer> ().VideoMaterial.mainTexture).isPlaying);
		Assert.NotNull (GameObject.Find ("Video"));
		Assert.StartsWith ("== Menu ==", Game.Type ("20"));
		Play.Start ();
		Game.Type ("10");
		// A Mouse0 click 10 frames in ends the intro early and loads the menu.
		Assert.StartsWith ("== Menu ==", Game.Type ("Mouse0"));
		// With no Video child under the player the menu loads all the same
		Play.Start ();
		GameObject.Find ("Video").name = "Movie";
		Play.Find<VideoPlayer> ().Enable ();
		Play.Find<VideoPlayer> ().Enable (true);
		Assert.StartsWith ("== Menu ==", Game.Type ("1"));
	}

	[Fact]
	public void Job2_IntroCamerasWaitForTheSpeedKeyThenHandOver ()
	{
		Play.Start ();
		Game.Type ("20");
		// The clock stays frozen at 0 until the speed key Alpha2 sets it to 2. The camera
		// hand-overs then come 55 frames apart.
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("IntroCamera", Camera.main.name);
		Game.Type ("Alpha2");
		Assert.Equal (2, Time.timeScale);
		Game.Type ("55");
		Assert.Equal ("NextCamera", Camera.main.name);
		Assert.True (Camera.main.GetComponent<Animator> ().IsTriggerSet ("Pan"));
		Game.Type ("55");
		Assert.Equal ("LastCamera", Camera.main.name);
	}

	[Fact]
	public void Job3_MainMenuShowsTheCursorLoopsItsMovieAndFadesTheLoadingScreen ()
	{
		Play.Start ();
		Game.Type ("Mouse0");
		Assert.False (Cursor.visible);
		Assert.Contains ("Loading...", Game.Type ("65"));
		// An alpha strictly between 0 and 1 shows the loading screen midway through its fade, not
		// just shown or hidden.
		Assert.InRange (Play.Find<Loading> ().GetComponent<Image> ().color.a, 0.01f, 0.99f);
		Assert.Equal (0, Time.timeScale);
		Assert.DoesNotContain ("Loading...", Game.Type ("15"));
		// By frame 80 the overlay is gone, time runs at 1 again and the cursor that the click hid
		// is shown.
		Assert.Equal (1, Time.timeScale);
		Assert.True (Cursor.visible);
		var movie = (MovieTexture)Play.Find<MainMenuVideo> ().GetComponent<Image> ().material.mainTexture;
		Game.Type ("1100");
		Assert.True (movie.isPlaying);
	}

	[Fact]
	public void Job4_CampaignWindowShowsTheChoicesAndTheDropdownsSetThem ()
	{
		Play.Start ();
		// As left by an earlier visit to the menu
		GameController.CampaignNumber = 5;
		GameController.DifficultyLevel = GameController.DifficultyType.Hard;
		GameController.Character = GameController.CharacterType.Anna;
		Game.Type ("Mouse0");
		Game.Type ("1");
		var w = Play.Find<CampaignWindow> ();
		var preview = Play.Find<MenuEvents> ().LevelPreview;
		// The statics set above come back as dropdown indexes: campaign 5, Hard as 2, Anna as 1.
		// Campaign 5's preview is the Campaign_3_1 sprite.
		Assert.Equal (new[] { 5, 2, 1, 1 }, new[] { w.Campaign.value, w.Difficulty.value, w.Character.value, w.Survivors.value });
		Assert.Equal ("Campaign_3_1", preview.sprite.name);
		// Each select: sets a dropdown's value. Its onValueChanged listener writes the choice back
		// into the GameController statics checked below.
		Game.Type ("select:Campaign=2 select:Difficulty=0 select:Character=0 select:Survivors=0");
		Assert.Equal (2, GameController.CampaignNumber);
		Assert.Equal ("Campaign_2", preview.sprite.name);
		Assert.Equal (GameController.DifficultyType.Easy, GameController.DifficultyLevel);
		Assert.Equal (GameController.CharacterType.Dean, GameController.Character);
		Assert.Equal (0, GameController.SurvivorsNumber);
	}

	[Fact]
	public void Job5_StartCampaignLoadsTheChosenSceneAndThePauseMenuButtonTheMenu ()
	{
		Play.Menu ();
		Game.Type ("select:Campaign=3");
		Assert.Contains ("Loading...", Game.Type ("click:StartCampaign"));
		Assert.StartsWith ("== Menu ==", Game.Type ("48"));
		// Campaign index 3 loads the Campaign_2_1 scene, between 48 and 50 frames after the click.
		Assert.StartsWith ("== Campaign_2_1 ==", Game.Type ("2"));
		Game.Type ("80");
		Game.Type ("Escape");
		// Escape opens the pause menu and pauses the listener, which in the stub also holds every
		// sound's play time.
		Assert.True (AudioListener.pause);
		Assert.StartsWith ("== Menu ==", Game.Type ("click:Menu"));
		// The menu unpauses the audio
		Game.Type ("1");
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void Job6_OptionsApplyAndAreStoredForTheNextStartAndLevel ()
	{
		Play.Menu ();
		// As the panel shows it on a fresh start
		Assert.False (Play.Find<Antialiasing> ().enabled);
		Game.Type ("click:Options");
		Game.Type ("select:VSync=1 select:TextureQuality=2 select:ShadowQuality=3 select:ColorCorrection=0 select:FilmicGrain=0 select:SoundVolume=0.5");
		Assert.Equal (1, QualitySettings.vSyncCount);
		Assert.Equal (2, QualitySettings.masterTextureLimit);
		// Shadow index 3 gives VeryHigh, the fourth ShadowResolution value.
		Assert.Equal (ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
		Assert.Equal (0.5f, AudioListener.volume);
		Assert.False (Play.Find<ScreenSpaceAmbientOcclusion> ().enabled);
		Assert.False (Play.Find<NoiseAndGrain> ().enabled);

		// A new process starts with the default settings, the stored choices in the file
		QualitySettings.vSyncCount = 0;
		Game.Start ();
		Game.Type ("Mouse0");
		Game.Type ("80");
		// The stored Off switches the menu camera's effects off
		Assert.False (Play.Find<ScreenSpaceAmbientOcclusion> ().enabled || Play.Find<NoiseAndGrain> ().enabled);
		Game.Type ("click:Options");
		var o = Play.Find<Options> ();
		Assert.Equal (new[] { 1, 0 }, new[] { o.VSync.value, o.FilmicGrain.value });
		Assert.Equal (0.5f, o.SoundVolume.value);
		Assert.Equal (1, QualitySettings.vSyncCount);
		Assert.Equal (0.5f, AudioListener.volume);

		Game.Type ("click:StartCampaign");
		// With no campaign chosen in this run, StartCampaign loads Campaign_1. Its effects stay
		// off, so the stored choices reach levels too.
		Assert.StartsWith ("== Campaign_1 ==", Game.Type ("60"));
		Assert.False (Play.Find<ScreenSpaceAmbientOcclusion> ().enabled);
		Assert.False (Play.Find<NoiseAndGrain> ().enabled);
	}

	[Fact]
	public void Job7_WindowDragsPanelsOpenAndCloseButtonsSoundAndQuitEnds ()
	{
		Play.Menu ();
		Game.Type ("drag:CampaignWindow=100,50");
		// Dragging by (100, 50) ends at (-540, -310), so the window started at (-640, -360).
		Assert.Equal (new Vector2 (-540, -310), Play.Find<CampaignWindow> ().GetComponent<RectTransform> ().anchoredPosition);
		Assert.Contains ("Back", Game.Type ("click:Options"));
		// A button click plays its sound through PlayClipAtPoint. The stub builds a temporary "One
		// shot audio" object for it.
		Assert.True (GameObject.Find ("One shot audio").GetComponent<AudioSource> ().isPlaying);
		Assert.DoesNotContain ("Back", Game.Type ("click:Back"));
		Game.Type ("click:Quit");
		Assert.True (Engine.Quit);
	}

	[Fact]
	public void Job27_F10SavesAScreenshot ()
	{
		Play.Level (0);
		// Deleting the file first lets File.Exists prove that this F10 press wrote it.
		File.Delete ("screenshot.png");
		Assert.Contains ("log: Screenshot saved", Game.Type ("F10"));
		Assert.True (File.Exists ("screenshot.png"));
	}

	[Fact]
	public void Job28_GizmosShowSpawnersAndTheWaypointRoute ()
	{
		Play.Level (2);
		// The output after "gizmos: " holds Gizmos.Drawn joined by " | ". Each entry reads as
		// "sphere (x, y, z) rRadius" or "line (from) (to)", as the stub formats them.
		string[] drawn = Game.Type ("gizmos").Split ("gizmos: ")[1].Split (" | ");
		Assert.Equal (7, drawn.Count (d => d.EndsWith (" r0.5")));
		Assert.Contains ("sphere (0.0, 0.0, -14.0) r0.5", drawn);
		Assert.Equal (4, drawn.Count (d => d.EndsWith (" r0.25")));
		Assert.Equal (4, drawn.Count (d => d.StartsWith ("line ")));
		Assert.Contains ("line (-40.0, 0.0, 10.0) (-30.0, 0.0, 10.0)", drawn);
	}
}
