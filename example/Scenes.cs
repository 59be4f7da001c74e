/*
 * The game's scenes in build order, made in code as the scene files would hold them: just the objects
 * the scripts look up or need, with blank placeholder art, and the buttons, dropdowns and slider wired
 * to their handlers. The eight levels come from one builder; each adds its own level scripts.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builders that Register hands to Engine by name. They fill each scene partly through the static
/// fields below, so Level sets menu and the prefabs before the helpers that read them run.
/// </summary>
public static class Scenes
{
	// The names MenuEvents.StartCampaign loads, in build order after Intro and Menu
	static readonly string[] Levels = { "Campaign_1", "Campaign_1_2", "Campaign_2", "Campaign_2_1", "Campaign_3", "Campaign_3_1", "Campaign_4", "Campaign_4_1" };

	// In the order of Item.ItemClassType. Type: 0 pistol, 1 rifle, 2 shotgun, 3 cold; the bot prefers the later ones
	static readonly (string name, int type, int clip, int clips, float damage, float latency, int shots, float range)[] Weapons = {
		("Bat", 3, 1, 0, 40, 2, 1, 0), ("Axe", 3, 1, 0, 60, 2, 1, 0),
		("Pistol", 0, 12, 48, 20, 2, 1, 2), ("Magnum", 0, 6, 24, 50, 4, 1, 1),
		("AK74", 1, 30, 90, 25, 0.8f, 1, 3), ("M4A1", 1, 30, 90, 22, 0.7f, 1, 2),
		("UMP45", 1, 25, 75, 18, 0.6f, 1, 3), ("UZI", 1, 32, 96, 12, 0.4f, 1, 5),
		("Shotgun", 2, 8, 32, 15, 5, 6, 10), ("GrenadeLauncher", 1, 4, 12, 100, 8, 1, 0) };

	/// <summary>
	/// The MenuEvents of the scene being built. Menu and Level set it before OptionsPanel and Btn
	/// read it. Those two copy it to a local first, so each listener keeps its own scene's instance
	/// after the next build overwrites this field.
	/// </summary>
	static MenuEvents menu;
	/// <summary>
	/// Made once and shared by every button of every scene.
	/// </summary>
	static readonly AudioClip click = Clip ("Click", 0.2f);
	/// <summary>
	/// Level makes these before any Survivor call: Zombie reads blood, Survivor reads bullet, mine
	/// and flash, and the wave controller and the boss entrances get boss.
	/// </summary>
	static GameObject blood, bullet, mine, flash, boss;

	public static void Register ()
	{
		// Intro and Menu are added first, then the levels in the order of Levels; Game.Start loads
		// index 0 right after Register returns.
		Engine.AddScene ("Intro", Intro);
		Engine.AddScene ("Menu", Menu);
		// foreach gives each pass its own level variable, so every lambda builds the level it was
		// added under.
		foreach (string level in Levels)
			Engine.AddScene (level, () => Level (level));
	}

	static void Intro ()
	{
		var player = Obj ("VideoPlayer").AddComponent<VideoPlayer> ();
		player.VideoMaterial = new Material ("IntroVideo") { mainTexture = new MovieTexture ("IntroVideo", 10) };
		// The black cover starts hidden, and the Video image carries the audio source.
		Img ("Black", player.gameObject).gameObject.SetActive (false);
		Img ("Video", player.gameObject).gameObject.AddComponent<AudioSource> ();
		Obj ("VideoStart").AddComponent<VideoStart> ();

		// Only IntroCamera starts on, at (0, 5, -10) pitched 10 degrees; NextCamera and LastCamera
		// pass active false to Cam.
		Camera intro = Cam ("IntroCamera", 5, -10, 10), next = Cam ("NextCamera", 8, -5, 30, false);
		// The intro camera's clip plays from the start
		intro.gameObject.AddComponent<Animator> ().AddEvent (null, 2, "SwitchCamera");
		// The chain runs IntroCamera, NextCamera, LastCamera: IntroVideoCamera gets NextCamera,
		// and NextCamera's SwitchCamera gets LastCamera.
		intro.gameObject.AddComponent<IntroVideoCamera> ().nextCamera = next.gameObject;
		// The event sits in the Pan state, the same name the switcher below gets as its StateName.
		next.gameObject.AddComponent<Animator> ().AddEvent ("Pan", 2, "switchCamera");
		var switcher = next.gameObject.AddComponent<SwitchCamera> ();
		switcher.StateName = "Pan";
		switcher.nCamera = Cam ("LastCamera", 3, 5, 0, false);
	}

	static void Menu ()
	{
		Effects (Cam ("Main Camera", 1, -10, 0));
		Obj ("MainMenu").AddComponent<MainMenu> ();
		var video = Obj ("MenuVideo").AddComponent<Image> ();
		video.material = new Material ("MenuVideo") { mainTexture = new MovieTexture ("MenuVideo", 20) };
		video.gameObject.AddComponent<MainMenuVideo> ();

		// menu is set before OptionsPanel and the buttons are made, since both read it.
		MenuEvents m = menu = Obj ("MenuEvents").AddComponent<MenuEvents> ();
		// The loading screen is built active, and while a Loading can be found Game.Type turns
		// every click away.
		m.loading = LoadingScreen ();
		m.options = OptionsPanel ();
		m.LevelPreview = Img ("LevelPreview", null);
		// One preview sprite per level, named and ordered as Levels.
		m.Previews = System.Array.ConvertAll (Levels, n => new Sprite (n));

		var window = Obj ("CampaignWindow");
		// The window can be dragged: DragWindow is what Game.Type's drag token drives.
		window.AddComponent<RectTransform> ();
		window.AddComponent<DragWindow> ();
		var campaign = window.AddComponent<CampaignWindow> ();
		// Each dropdown starts at 0 and calls its MenuEvents setter only on later changes, see
		// Drop.
		campaign.Campaign = Drop ("Campaign", window, m.SetCampaign);
		campaign.Difficulty = Drop ("Difficulty", window, m.SetDifficulty);
		campaign.Character = Drop ("Character", window, m.SetCharacter);
		campaign.Survivors = Drop ("Survivors", window, m.SetNumberOfSurvivors);
		// StartCampaign sits inside the window, while Options and Quit sit at the root.
		Btn ("StartCampaign", window, m.StartCampaign);
		// The lambda reads m.options at click time, which by then holds the panel made above.
		Btn ("Options", null, () => m.ShowObject (m.options));
		Btn ("Quit", null, m.QuitGame);
	}

	static void Level (string name)
	{
		// The camera first, so that GameController has started before the scripts that read its Player and CPU
		Camera cam = Cam ("Main Camera", 14, -8, 50);
		var game = cam.gameObject.AddComponent<GameController> ();
		game.UseCulling = true;
		game.Buttons = new[] { Tex ("WASD"), Tex ("Q") };
		Effects (cam);
		// Blur2RT is on the camera but starts switched off.
		cam.gameObject.AddComponent<Blur2RT> ().enabled = false;

		MenuEvents m = menu = Obj ("MenuEvents").AddComponent<MenuEvents> ();
		// As in Menu, clicks are refused while this screen's Loading can be found.
		m.loading = LoadingScreen ();
		m.options = OptionsPanel ();
		// The pause panel is built active; PlayerController.Start hides it.
		m.pause = Obj ("Pause");
		Btn ("Continue", m.pause, m.ContinueGame);
		Btn ("Options", m.pause, () => m.ShowObject (m.options));
		Btn ("Menu", m.pause, () => m.LoadMap ("Menu"));
		// Game over and statistics start hidden.
		m.gameOver = Obj ("GameOver", null, 0, 0, false);
		Label ("Title", m.gameOver, "Game over");
		Btn ("Restart", m.gameOver, m.Restart);
		m.statistics = Obj ("Statistics", null, 0, 0, false);
		Btn ("NextLevel", Obj ("MenuPanel", m.statistics), m.NextLevel);
		var panel = Obj ("StatisticsPanel", m.statistics);
		var titles = Obj ("Titles", panel);
		Label ("Player1", titles);
		Label ("Player2", titles);
		// Each statistics row is a label whose text is its own name, with ValueP1 and ValueP2
		// children that start empty; Game.Screen leaves empty texts out until they are filled.
		foreach (string row in new[] { "InfectedKilled", "DamageToBosses", "DamageReceived" }) {
			var r = Label (row, panel, row).gameObject;
			Label ("ValueP1", r);
			Label ("ValueP2", r);
		}
		// TimePassed has a single Value child, not one per player.
		Label ("Value", Label ("TimePassed", panel, "TimePassed").gameObject);
		m.hud = Obj ("HUD");
		Label ("ClipsCanvasText", m.hud);
		foreach (string n in new[] { "WeaponCanvasIcon", "WeaponCanvasIcon_2", "WeaponCanvasIcon_3", "Player2ImageShadow", "Player2ImageEllipse", "Health2Shadow", "HealthBar2_canvas" })
			Img (n, m.hud);
		// Each empty bar holds a child named ReloadBar, the name AIController.GetHealBar looks up
		// under the bot's reload bar.
		foreach (string n in new[] { "ReloadBar_empty", "ReloadBar2_empty" })
			Img ("ReloadBar", Img (n, m.hud).gameObject);

		// Blood gets a LifeTime of 1 and the muzzle flash 0.3.
		blood = Fading (Engine.Prefab ("Blood"), 1);
		flash = Fading (Engine.Prefab ("MuzzleFlash"), 0.3f);
		bullet = Engine.Prefab ("Bullet");
		// Bit 9, value 512, is the layer Zombie gives every zombie, so the bullet's mask picks out
		// zombies.
		bullet.AddComponent<Bullet> ().Mask = 1 << 9;
		mine = Engine.Prefab ("Mine");
		mine.AddComponent<Bullet> ().Type = Bullet.BulletType.Mine;
		// Heavy, so that the launcher's push sends it a few units a second
		mine.AddComponent<Rigidbody> ().mass = 100;
		mine.AddComponent<Collider> ().radius = 0.5f;
		// The boss prefab is a zombie with 500 health and 25 damage.
		boss = Zombie (Engine.Prefab ("Boss"), true);

		var spawn = Obj ("SpawnPoint").AddComponent<SpawnPoint> ();
		// BotSpawn sits two units behind the spawn point on z.
		Obj ("BotSpawn", spawn.gameObject, 0, -2);
		// The bot prefabs get AIController and AIWeaponController, and the player ones get
		// PlayerController and WeaponController.
		spawn.PlayerDean = Survivor (Engine.Prefab ("PlayerDean"), "Dean", false);
		spawn.PlayerAnna = Survivor (Engine.Prefab ("PlayerAnna"), "Anna", false);
		spawn.BotDean = Survivor (Engine.Prefab ("BotDean"), "Dean", true);
		spawn.BotAnna = Survivor (Engine.Prefab ("BotAnna"), "Anna", true);

		// Behind the camera's view near the start, and out of it further on
		ZombieSpawner[] spawners = System.Array.ConvertAll (new[] { (0, -14), (8, -12), (-8, -12), (12, 30), (-12, 30), (12, 50), (-12, 50) },
			p => Obj ("ZombieSpawner", null, p.Item1, p.Item2).AddComponent<ZombieSpawner> ());
		// The horde sound and the Music child both hang off the wave controller's object.
		var waves = Obj ("ZombieSpawnController").AddComponent<ZombieSpawnController> ();
		waves.gameObject.AddComponent<AudioSource> ().clip = Clip ("Horde");
		Obj ("Music", waves.gameObject).AddComponent<AudioSource> ().clip = Clip ("Music", 60);
		// The waves have one zombie prefab, and the boss prefab is the same object the boss
		// entrances get as NBot.
		waves.Zombies = new[] { Zombie (Engine.Prefab ("Zombie"), false) };
		waves.Bosses = new[] { boss };
		// A placed zombie at z 22, keeping ZombieController's default health of 100 and damage of
		// 10.
		Zombie (Obj ("Zombie", null, 0, 22), false);
		// Over 70 units away: switched off until the player comes near
		Zombie (Obj ("FarZombie", null, 75, 0), false);

		// Twelve items in a row along x at 3, 6 up to 36, typed (i + 2) % 12. The row starts with
		// type 2 (Pistol in the order of Weapons) at x 3 and reaches type 11 at x 30. It ends with
		// types 0 and 1, Bat and Axe, at x 33 and 36.
		for (int i = 0; i < 12; i++) {
			var type = (Item.ItemClassType)((i + 2) % 12);
			var item = Obj (type.ToString (), null, 3 + 3 * i, 0).AddComponent<Item> ();
			item.ItemType = type;
			item.Name = type.ToString ();
			item.Icon = Tex (item.Name);
		}

		var sounds = Obj ("SoundPlayer").AddComponent<SoundPlayer> ();
		sounds.gameObject.AddComponent<AudioSource> ();
		// The looping background source is a child, apart from the source on SoundPlayer itself.
		Obj ("Background", sounds.gameObject).AddComponent<AudioSource> ().loop = true;
		sounds.StartSound = Clip ("Start", 3);
		sounds.BackgroundSound = Clip ("Wind", 30);
		sounds.Sounds = new[] { Clip ("Scream"), Clip ("Crow") };

		// The zone at z 60 lies further along z than any other object this builder places.
		var safe = Obj ("SafeZone", null, 0, 60);
		safe.AddComponent<AudioSource> ().clip = Clip ("Rescue");
		safe.AddComponent<SafeZone> ();
		// Its rotation child sits 7 units off the zone's centre, with Sinus on.
		Obj ("SafeZoneRotation", safe, 7, 0).AddComponent<SafeZoneRotation> ().Sinus = true;

		// Level-only scripts follow, picked by the scene's name; Campaign_3, Campaign_3_1,
		// Campaign_4 and Campaign_4_1 keep just the shared content.
		if (name == "Campaign_1") {
			// The gates at z 12 lie past the Switch trigger at z 8, which gets their Animator and
			// the spawners.
			var gates = Obj ("Gates", null, 0, 12);
			gates.AddComponent<AudioSource> ().clip = Clip ("Gates", 3);
			var switcher = Trigger ("Switch").AddComponent<Canals01Switcher> ();
			switcher.Gates = gates.AddComponent<Animator> ();
			switcher.Spawners = spawners;
		}
		if (name == "Campaign_1_2") {
			// The Radio trigger gets the boat. The boat's Start state has an event calling
			// RemoveBlock, and CountrysideBoat holds the block five units nearer on z.
			var radio = Trigger ("Radio").AddComponent<CountrysideRadio> ();
			radio.Boat = Obj ("Boat", null, 10, 30);
			radio.Boat.AddComponent<Animator> ().AddEvent ("Start", 5, "RemoveBlock");
			radio.Boat.AddComponent<CountrysideBoat> ().Block = Obj ("Block", null, 10, 25);
			radio.Spawners = spawners;
		}
		if (name == "Campaign_2") {
			var car = Obj ("Car", null, 6, 12);
			var siren = car.AddComponent<AudioSource> ();
			// The alarm clip loops on the car.
			siren.clip = Clip ("CarAlarm", 3);
			siren.loop = true;
			var signal = car.AddComponent<CarSignalization> ();
			signal.Signal = Obj ("Signal", car);
			signal.Halos = new[] { Obj ("HaloLeft", car), Obj ("HaloRight", car) };
			// The boss is built inactive, so its ZombieController starts and joins ZombieArray
			// only once it is switched on; its entrance point is its own transform.
			var monster = Zombie (Obj ("Monster", null, 6, 20, false), true);
			var entrance = monster.AddComponent<BossInstantAnimation> ();
			entrance.Point = monster.transform;
			entrance.NBot = boss;
			// Out of the bots' way: the boss comes by the alarm only
			var activate = Obj ("ActivateBoss", null, 0, -100).AddComponent<ActivateBoss> ();
			activate.Monster = monster;
			activate.viewCamera = Cutscene ("BossCamera", 8, 8, 30, cam);
			// Without a fading body, so that its alarm outlives it
			var alarm = Zombie (Obj ("MarkedZombie", null, 0, 14), false, false).AddComponent<ActivateCarAlarm> ();
			alarm.spawners = spawners;
			alarm.car = signal;
			alarm.spawner = waves;
			alarm.ActivateBossObject = activate;
			// The waves start off in this level, and the alarm script holds their controller.
			waves.enabled = false;

			// Out of sight of the zombies, so that the route goes on
			Route ((-30, 0), (-40, 0), (-40, 10), (-30, 10));
		}
		if (name == "Campaign_2_1") {
			// ActivateCamera at z 6 gets a cutscene camera that hands back to the main one.
			Obj ("ActivateCamera", null, 0, 6).AddComponent<ActivateCamera> ().nCamera = Cutscene ("CutsceneCamera", 10, 10, 40, cam);
			// Up past ActivateCamera's point, then ActivateBoss's: the bot stops two units short of each, and stays at the last
			Route ((1, -4), (1, 8), (1, 16)).Loop = false;

			// The entrance is a model only: its controller stays off, the clip's event puts the real boss at the point
			var monster = Zombie (Obj ("BossEntrance", null, 0, 30, false), true);
			monster.GetComponent<ZombieController> ().enabled = false;
			monster.GetComponent<Animator> ().AddEvent ("Anger", 2, "SetPosition");
			var entrance = monster.AddComponent<BossInstantAnimation> ();
			// BlockBots is turned off here, while Campaign_2's entrance keeps its default.
			entrance.BlockBots = false;
			entrance.Point = Obj ("BossPoint", null, 0, 25).transform;
			entrance.NBot = boss;
			Obj ("ActivateBoss", null, 0, 14).AddComponent<ActivateBoss> ().Monster = monster;
		}
	}

	// The level's second bot, which walks the route while UseWaypoints is on
	static WaypointController Route (params (float x, float z)[] points)
	{
		// The bot starts on the first point. Survivor gives it AIController, whose UseWaypoints is
		// turned on next so that it stops following the player.
		var bot = Survivor (Obj ("RouteBot", null, points[0].x, points[0].z), "Dean", true);
		bot.GetComponent<AIController> ().UseWaypoints = true;
		var route = Obj ("Route").AddComponent<WaypointController> ();
		route.Target = bot;
		for (int i = 0; i < points.Length; i++)
			Obj ("Waypoint", route.gameObject, points[i].x, points[i].z).AddComponent<Waypoint> ().Index = i;
		// Returned so that callers can set Loop.
		return route;
	}

	// Shown by a level's script; its clip's event hands back to the main camera
	static Camera Cutscene (string name, float y, float z, float pitch, Camera back)
	{
		// Built inactive, until a level script shows it.
		Camera cut = Cam (name, y, z, pitch, false);
		cut.gameObject.AddComponent<Animator> ().AddEvent ("Cutscene", 3, "switchCamera");
		var s = cut.gameObject.AddComponent<SwitchCamera> ();
		// The event's state and StateName are both Cutscene, and back is the level's main camera.
		s.StateName = "Cutscene";
		s.nCamera = back;
		return cut;
	}

	static GameObject Survivor (GameObject g, string character, bool bot)
	{
		// Survivors use layer 8, zombies layer 9 and triggers layer 10.
		g.layer = 8;
		g.AddComponent<Animator> ();
		g.AddComponent<AudioSource> ();
		// A kinematic body with a collider of radius 0.5, the same as a zombie's.
		g.AddComponent<Rigidbody> ().isKinematic = true;
		g.AddComponent<Collider> ().radius = 0.5f;
		// The bot flag picks the controller here and the weapon controller further down, and the
		// cast to AIController in the bot branch relies on it.
		PlayerBase survivor = bot ? g.AddComponent<AIController> () : g.AddComponent<PlayerController> ();
		survivor.GUIInfo = new GUIInfo { DrawSkin = new GUISkin (), UseButton = Tex ("E"), PlayerWarning = Tex ("Warning") };
		// The character's model with its rig
		Obj ("mixamorig:Head", Obj ("mixamorig:Hips", Obj (character, g)));

		// Both weapon lists are filled in the order of Weapons for every survivor, and only the
		// one matching bot is handed on.
		var weapons = new WeaponController.Weapon[Weapons.Length];
		var botWeapons = new AIWeaponController.Weapon[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++) {
			var w = Weapons[i];
			// A cold weapon touches a zombie that comes into reach in front of its holder
			var model = Obj (w.name, g, 0, w.type == 3 ? 0.3f : 0);
			model.AddComponent<AudioSource> ();
			Obj ("Muzzle", model, 0, 1.6f);
			if (w.type == 3) {
				if (bot)
					model.AddComponent<AIColdWeaponController> ().Hit = Clip ("Hit", 0.3f);
				else
					model.AddComponent<ColdWeaponController> ().Hit = Clip ("Hit", 0.3f);
				model.AddComponent<Rigidbody> ();
				// With the model 0.3 ahead and this radius, the reach runs from 1.0 behind the
				// holder to 1.6 in front.
				model.AddComponent<Collider> ().radius = 1.3f;
				Obj ("Sound", model).AddComponent<AudioSource> ();
			}
			// Index 2 (Pistol) is the only row with Infinity set, and index 9 (GrenadeLauncher) is
			// the only one given the mine instead of the bullet.
			weapons[i] = new WeaponController.Weapon {
				Name = w.name, WeaponType = (WeaponController.WeaponType)w.type, AnimationType = (WeaponController.WeaponType)w.type,
				ClipSize = w.clip, MaxClipSize = w.clip, Clips = w.clips, MaxClips = w.clips, Infinity = i == 2,
				Damage = w.damage, FireLatency = w.latency, BulletsPerShot = w.shots, Range = w.range, Model = model,
				BulletObject = i == 9 ? mine : bullet, SoundFire = Clip (w.name + "Fire", 0.3f), SoundReloading = Clip (w.name + "Reload", 1),
				Icon = new Sprite (w.name) };
			// Priority is the row's index, so later rows rank higher for the bot; the bot row
			// reuses the player row's model and clips.
			botWeapons[i] = new AIWeaponController.Weapon {
				Name = w.name, WeaponType = (AIWeaponController.WeaponType)w.type, AnimationType = (AIWeaponController.WeaponType)w.type,
				ClipSize = w.clip, MaxClipSize = w.clip, Clips = w.clips, MaxClips = w.clips, Infinity = i == 2, Priority = i,
				Damage = w.damage, FireLatency = w.latency, BulletsPerShot = w.shots, Range = w.range, Model = model,
				BulletObject = i == 9 ? mine : bullet, SoundFire = weapons[i].SoundFire, SoundReloading = weapons[i].SoundReloading };
		}

		if (bot) {
			var agent = g.AddComponent<NavMeshAgent> ();
			agent.speed = 5;
			// The bot swings a cold weapon at a zombie within this distance plus two
			agent.stoppingDistance = 2;
			// The kit starts hidden, and AIController also hides it whenever the bot has no first
			// aid; the cast below holds because bot picked AIController.
			var kit = Obj ("FirstAid", g).AddComponent<Renderer> ();
			kit.enabled = false;
			((AIController)survivor).FirstAid = kit;
			var controller = g.AddComponent<AIWeaponController> ();
			controller.Weapons = botWeapons;
			controller.MuzzleFlash = flash;
			controller.WeaponChange = Clip ("WeaponChange", 0.5f);
		} else {
			var controller = g.AddComponent<WeaponController> ();
			controller.Weapons = weapons;
			controller.Crosshair = Engine.Prefab ("Crosshair");
			controller.MuzzleFlash = flash;
			controller.EmptySlot = new Sprite ("EmptySlot");
			controller.WeaponChange = Clip ("WeaponChange", 0.5f);
		}
		return g;
	}

	static GameObject Zombie (GameObject g, bool isBoss, bool fades = true)
	{
		// Layer 9 is the bit the bullet prefab's Mask selects.
		g.layer = 9;
		var zombie = g.AddComponent<ZombieController> ();
		zombie.Blood = blood;
		zombie.Boss = isBoss;
		if (isBoss) {
			// A boss gets 500 health and 25 damage, while others keep ZombieController's 100 and
			// 10.
			zombie.Health = zombie.MaxHealth = 500;
			zombie.Damage = 25;
		}
		g.AddComponent<NavMeshAgent> ();
		g.AddComponent<Animator> ();
		g.AddComponent<Collider> ().radius = 0.5f;
		g.AddComponent<Renderer> ().materials = new[] { new Material ("Zombie") };
		// Off while it lives: ZombieController switches it on at death
		if (fades)
			Fading (g, 25).GetComponent<TimedDestructor> ().enabled = false;
		return g;
	}

	static GameObject Fading (GameObject g, float lifeTime)
	{
		// Returns the same object, so calls chain.
		g.AddComponent<TimedDestructor> ().LifeTime = lifeTime;
		return g;
	}

	static GameObject Trigger (string name)
	{
		// Every trigger stands at (0, 8) on layer 10, with a trigger collider of radius 2 and a
		// clip named after it.
		var g = Obj (name, null, 0, 8);
		g.layer = 10;
		var c = g.AddComponent<Collider> ();
		c.isTrigger = true;
		c.radius = 2;
		g.AddComponent<AudioSource> ().clip = Clip (name);
		g.AddComponent<Outline> ();
		return g;
	}

	static GameObject LoadingScreen ()
	{
		var g = Obj ("LoadingScreen");
		g.AddComponent<Image> ();
		g.AddComponent<Loading> ();
		Label ("Text", g, "Loading...");
		return g;
	}

	static GameObject OptionsPanel ()
	{
		var g = Obj ("OptionsPanel");
		var o = g.AddComponent<Options> ();
		o.VSync = Drop ("VSync", g, o.SetVSync);
		o.TextureQuality = Drop ("TextureQuality", g, o.SetTextureQuality);
		// At the values that the defaults in Options mean: Antialiasing off, Shadows Medium, Color correction and Filmic grain on
		o.Antialiasing = Drop ("Antialiasing", g, o.SetAntialiasing);
		o.ShadowQuality = Drop ("ShadowQuality", g, o.SetShadowQuality, 1);
		o.ColorCorrection = Drop ("ColorCorrection", g, o.SetColorCorrection, 1);
		o.FilmicGrain = Drop ("FilmicGrain", g, o.SetFilmicGrain, 1);
		// The slider's listener is wired here directly, as Drop does for dropdowns.
		o.SoundVolume = Obj ("SoundVolume", g).AddComponent<Slider> ();
		o.SoundVolume.onValueChanged.AddListener (o.SetVolume);
		// Captured now, as in Btn, so Back hides this panel through this scene's MenuEvents.
		MenuEvents m = menu;
		Btn ("Back", g, () => m.HideObject (g));
		return g;
	}

	static Camera Cam (string name, float y, float z, float pitch, bool active = true)
	{
		var g = Obj (name, null, 0, 0, active);
		g.transform.position = new Vector3 (0, y, z);
		// A positive pitch about x tilts the view down.
		g.transform.rotation = Quaternion.Euler (pitch, 0, 0);
		// Every camera made here carries the MainCamera tag, the tag that Camera.main, read by
		// PlayerController.LookAtMouse, looks for.
		g.tag = "MainCamera";
		return g.AddComponent<Camera> ();
	}

	// In the states that the options' defaults mean
	static void Effects (Camera cam)
	{
		cam.gameObject.AddComponent<ScreenSpaceAmbientOcclusion> ();
		cam.gameObject.AddComponent<NoiseAndGrain> ();
		cam.gameObject.AddComponent<Antialiasing> ().enabled = false;
	}

	static GameObject Obj (string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		var g = new GameObject (name);
		if (parent != null)
			g.transform.SetParent (parent.transform, false);
		g.transform.localPosition = new Vector3 (x, 0, z);
		g.SetActive (active);
		return g;
	}

	static Image Img (string name, GameObject parent)
	{
		var image = Obj (name, parent).AddComponent<Image> ();
		image.sprite = new Sprite (name);
		return image;
	}

	static Text Label (string name, GameObject parent, string text = "")
	{
		var label = Obj (name, parent).AddComponent<Text> ();
		// Empty by default, and Game.Screen leaves empty texts out.
		label.text = text;
		return label;
	}

	// A button with its caption; every button also plays the click as the menu's buttons do
	static Button Btn (string name, GameObject parent, UnityAction action)
	{
		var button = Obj (name, parent).AddComponent<Button> ();
		// The caption is the object's name, which Game.Screen then lists among the texts.
		button.gameObject.AddComponent<Text> ().text = name;
		// The button's own action runs before the click sound.
		button.onClick.AddListener (action);
		MenuEvents m = menu;
		button.onClick.AddListener (() => m.PlaySound (click));
		return button;
	}

	static Dropdown Drop (string name, GameObject parent, UnityAction<int> action, int value = 0)
	{
		var dropdown = Obj (name, parent).AddComponent<Dropdown> ();
		// The value is set before the listener is added, so the starting value calls no handler.
		dropdown.value = value;
		dropdown.onValueChanged.AddListener (action);
		return dropdown;
	}

	static Texture2D Tex (string name) => new Texture2D (64, 64) { name = name };

	static AudioClip Clip (string name, float seconds = 2) => new AudioClip (name, seconds);
}
