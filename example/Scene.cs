// The host's part: the scene that the Unity editor would hold for level 0, built in code, with its
// prefabs kept out of the running scene.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the level-0 builder and the three components that the host drives directly. Build
/// reassigns menu, intro and spawner on every load, so after a reload they point at the new scene's
/// objects.
/// </summary>
public static class Scene
{
	public static MainMenu menu;
	public static Intro intro;
	public static ZombieSpawner spawner;

	/// <summary>
	/// Registers the scene as level 0, so that Application.LoadLevel reloads it, and loads it.
	/// </summary>
	public static void Load()
	{
		// Clearing first keeps this builder at index 0 even if Load runs twice. LoadLevel then
		// calls Build at once, and Host's loading flag holds back every Awake until the whole
		// scene exists.
		Host.levels.Clear();
		Host.levels.Add(Build);
		Host.LoadLevel(0);
	}

	/// <summary>
	/// Runs the frames for this many seconds of real time.
	/// </summary>
	public static void Run(float seconds)
	{
		// Time.realtimeSinceStartup only advances inside Host.Frame, by its fixed step, so this is
		// a count of frames: with the 0.02 step, Run(1) is about 50 frames.
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			Host.Frame();
	}

	/// <summary>
	/// Plays the intro's animation events as its clip would.
	/// </summary>
	public static void PlayIntro()
	{
		// Each event follows a one-second pause, so they land at about 1, 2 and 3 seconds. The
		// closing Frame gives any script that StartGame enabled its Start call, since Host only
		// sends Start inside Frame.
		Run(1);
		intro.SwitchMusic();
		Run(1);
		intro.TurnToZombies();
		Run(1);
		intro.StartGame();
		Host.Frame();
	}

	/// <summary>
	/// The position is local, so it is relative to the parent for a child and absolute for a root;
	/// the default is the origin.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The Collider is used as a box here, and its center is in the object's local space.
	/// </summary>
	static Collider Box(GameObject go, Vector3 center, Vector3 size)
	{
		Collider box = go.AddComponent<Collider>();
		box.center = center;
		box.size = size;
		return box;
	}

	// A character's body: it moves by MovePosition, without gravity.
	static void Body(GameObject go)
	{
		go.AddComponent<Rigidbody>().useGravity = false;
		// The box is 1.8 tall and centred at 0.9, so its bottom is at 0.9 - 0.9 = 0, the object's
		// origin, and a body at y = 0 stands on the ground's top face.
		Box(go, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
		go.AddComponent<Animator>();
	}

	static void Build()
	{
		// The camera sits 20 units up and is turned 90 degrees about x to look straight down. Its
		// orthographic size of 16 covers 32 units vertically, and at 800 by 480 about 32 × 800 /
		// 480 ≈ 53 units across. The MainCamera tag is what Camera.main looks for.
		GameObject camera = Make("Main Camera", null, new Vector3(0, 20, 0));
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		camera.AddComponent<Camera>().orthographicSize = 16;

		Make("Game Jolt API").AddComponent<GameJoltAPIManager>();

		GameObject canvas = Make("Canvas");
		Canvas canvasComponent = canvas.AddComponent<Canvas>();
		UI ui = canvas.AddComponent<UI>();
		// There is one health bar and fill per player, indexed like the players, for two players.
		ui.pv = new RectTransform[2];
		ui.pvFill = new Image[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject bar = Make("PV " + (i + 1), canvas.transform);
			ui.pv[i] = bar.AddComponent<RectTransform>();
			ui.pvFill[i] = Make("Fill", bar.transform).AddComponent<Image>();
		}
		ui.scorePanel = Make("Score", canvas.transform);
		ui.scoreText = ui.scorePanel.AddComponent<Text>();
		// The score panel starts hidden, and UI.ShowScore activates it.
		ui.scorePanel.SetActive(false);

		// The touch rig has its own camera, 100 units below the origin, which turns touch
		// positions into world points.
		GameObject touch = Make("Touch Controls", null, new Vector3(0, -100, 0));
		Camera touchCamera = touch.AddComponent<Camera>();
		TouchControls touchControls = touch.AddComponent<TouchControls>();
		touchControls._leftJoystick = Make("Left Joystick", touch.transform).AddComponent<CNJoystick>();
		// Screen.width / 2 is integer division, so at 800 by 480 the left stick covers Rect(0, 0,
		// 400, 480) and the right one Rect(400, 0, 400, 480).
		touchControls._leftJoystick.TouchZone = new Rect(0, 0, Screen.width / 2, Screen.height);
		touchControls._rightJoystick = Make("Right Joystick", touch.transform).AddComponent<CNJoystick>();
		touchControls._rightJoystick.TouchZone = new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height);
		// Both sticks share one camera, so their offsets are measured in the same world space.
		touchControls._leftJoystick.ParentCamera = touchControls._rightJoystick.ParentCamera = touchCamera;

		Make("Camera Target").AddComponent<CameraTarget>().players = new GameObject[2];
		Make("Cheat Code").AddComponent<SelsaNiaCheatCode>();
		Make("Quality").AddComponent<QualitySetter>();

		GameObject ground = Make("Ground");
		// The ground is a 60 by 60 slab on layer 8, one unit thick and centred at -0.5, so its top
		// face is at y = 0.
		ground.layer = 8;
		Box(ground, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		GameObject killer = Make("Killer Volume", null, new Vector3(0, -10, 0));
		// The trigger is 10 high and centred at y = -10, so it spans -15 to -5, well below the
		// ground.
		Box(killer, Vector3.zero, new Vector3(200, 10, 200)).isTrigger = true;
		killer.AddComponent<Security>();

		GameObject spawnerObject = Make("Zombie Spawner");
		Box(spawnerObject, Vector3.zero, new Vector3(30, 1, 30)).isTrigger = true;
		spawner = spawnerObject.AddComponent<ZombieSpawner>();
		// The spawner is disabled, so Host sends it neither Start nor Update until something
		// enables it.
		spawner.enabled = false;
		GameObject decal = Make("Decal");
		decal.AddComponent<Renderer>();
		Host.Prefab(decal);
		GameObject blood = Make("Blood");
		blood.AddComponent<ParticleSystem>().duration = 0.5f;
		blood.AddComponent<Bleeding>();
		// Arguments run left to right, so blood becomes a prefab before the first Zombie call. The
		// second call gets the same object, and both zombie kinds share one blood effect and one
		// decal.
		spawner.zombies = new[] { Zombie("Zombie", Host.Prefab(blood), decal), Zombie("Zombie Bridesmaid", blood, decal) };
		GameObject pentacle = Make("Pentacle");
		pentacle.AddComponent<Renderer>();
		spawner.pentaclePrefab = Host.Prefab(pentacle);

		GameObject bullet = Make("Bullet");
		Rigidbody bulletBody = bullet.AddComponent<Rigidbody>();
		bulletBody.isKinematic = true;
		bulletBody.useGravity = false;
		Box(bullet, Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f));
		bullet.AddComponent<Bullet>();
		Host.Prefab(bullet);
		// The lengths matter because AudioSource.isPlaying stays true for the clip's length in
		// real time: 0.3 s after a shot and 1 s after a reload.
		AudioClip shot = new AudioClip { name = "Shot", length = 0.3f }, reload = new AudioClip { name = "Reload", length = 1 };

		GameObject set = Make("Intro Set", null, new Vector3(0, 0, 8));
		Transform groom = Make("Groom", set.transform, new Vector3(-1, 0, 0)).transform;
		Transform bride = Make("Bride", set.transform, new Vector3(1, 0, 0)).transform;
		Invite[] guests = new Invite[4];
		for (int i = 0; i < guests.Length; i++)
		{
			// The guests stand at local x = 2i - 3, that is -3, -1, 1 and 3, three units behind
			// the set, which is itself 8 units along z.
			GameObject guest = Make("Guest " + (i + 1), set.transform, new Vector3(2 * i - 3, 0, 3));
			guests[i] = guest.AddComponent<Invite>();
			// Guests 1 and 3 get a copy of Zombie, and guests 2 and 4 a copy of Zombie Bridesmaid.
			// The copy is made inactive before LoadLevel's Awake pass, which skips inactive
			// objects, so it gets no Awake there.
			GameObject zombie = Object.Instantiate(spawner.zombies[i % 2]);
			zombie.transform.parent = guest.transform;
			zombie.transform.localPosition = Vector3.zero;
			guests[i].zombie = zombie.GetComponent<Zombie>();
			guests[i].zombie.enabled = false;
			zombie.SetActive(false);
		}

		GameObject introObject = Make("Intro");
		Animator introAnimator = introObject.AddComponent<Animator>();
		// Program plays the intro events only if this animator is enabled. It starts disabled, and
		// the menu gets the same animator through menu.intro.
		introAnimator.enabled = false;
		introObject.AddComponent<AudioSource>();
		intro = introObject.AddComponent<Intro>();
		intro.invites = guests;
		intro.canvas = canvasComponent;
		intro.zombieSpawner = spawner;
		intro.toEnable = new GameObject[2];
		intro.toDisable = new[] { set };
		intro.music = Make("Music").AddComponent<AudioSource>();
		// A disabled AudioSource never reports isPlaying.
		intro.music.enabled = false;
		// marie gets the groom's transform and mariee the bride's.
		intro.marie = groom;
		intro.mariee = bride;

		GameObject menuObject = Make("Main Menu");
		menu = menuObject.AddComponent<MainMenu>();
		menu.groupMenu = Make("Menu", menuObject.transform);
		menu.groupAd = Make("Ad Offer", menuObject.transform);
		menu.groupAd.SetActive(false);
		menu.multiplayerButton = Make("Multi", menu.groupMenu.transform).AddComponent<Button>();
		menu.multiplayerText = menu.multiplayerButton.gameObject.AddComponent<Text>();
		menu.multiplayerText.text = "Multi";
		menu.adButton = Make("Watch", menu.groupAd.transform).AddComponent<Button>();
		menu.adText = menu.adButton.gameObject.AddComponent<Text>();
		menu.adText.text = "Earn\n<b><i>infinite ammo</i></b>\nby watching an ad ?";
		Sprite boy = new Sprite { name = "Boy" }, girl = new Sprite { name = "Girl" };
		menu.sexes = new SwitchImage[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject button = Make("Player " + (i + 1) + " Gender", menu.groupMenu.transform);
			// Player 1 starts with the Boy sprite and player 2 with Girl, and each SwitchImage
			// swaps between the same two sprites.
			button.AddComponent<Image>().sprite = i == 0 ? boy : girl;
			menu.sexes[i] = button.AddComponent<SwitchImage>();
			menu.sexes[i].sprite1 = boy;
			menu.sexes[i].sprite2 = girl;
		}
		menu.startPositions = new[] { Make("Start 1", null, new Vector3(-2, 0, 0)).transform, Make("Start 2", null, new Vector3(2, 0, 0)).transform };
		// The four player prefabs share one bullet prefab and the same two clips.
		menu.playersPrefabsM = new[] { Player("Groom", "male", bullet, shot, reload), Player("Best Man", "male", bullet, shot, reload) };
		menu.playersPrefabsF = new[] { Player("Bride", "female", bullet, shot, reload), Player("Bridesmaid", "female", bullet, shot, reload) };
		menu.intro = introAnimator;
	}

	static GameObject Zombie(string name, GameObject blood, GameObject decal)
	{
		GameObject go = Make(name);
		go.tag = "Zombie";
		Body(go);
		Zombie zombie = go.AddComponent<Zombie>();
		zombie.bleedingEffect = blood;
		string[] parts = { "Head", "Torso", "Legs" };
		zombie.ragdolls = new GameObject[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			// The three parts sit at heights 1.6, 1.1 and 0.6, top to bottom. Their colliders
			// start disabled.
			zombie.ragdolls[i] = Make(parts[i], go.transform, new Vector3(0, 1.6f - 0.5f * i, 0));
			Box(zombie.ragdolls[i], Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f)).enabled = false;
			zombie.ragdolls[i].AddComponent<ZombiePart>().go = decal;
		}
		// Prefab recurses into the children, so the ragdoll parts also leave the running scene,
		// and it returns the same object.
		return Host.Prefab(go);
	}

	static GameObject Player(string name, string gender, GameObject bullet, AudioClip shot, AudioClip reload)
	{
		GameObject go = Make(name);
		go.tag = "Player";
		Body(go);
		Controls controls = go.AddComponent<Controls>();
		controls.gender = gender;
		controls.speed = 5;
		controls.troncHaut = Make("Upper Body", go.transform, new Vector3(0, 1, 0)).transform;
		controls.troncBas = Make("Lower Body", go.transform, new Vector3(0, 0.5f, 0)).transform;
		controls.Bleed = Make("Bleed", go.transform).AddComponent<ParticleSystem>();
		// The weapon hangs 0.6 ahead of the upper body and is its child, so it turns with that
		// part rather than with the legs.
		GameObject weaponObject = Make("Weapon", controls.troncHaut, new Vector3(0, 0, 0.6f));
		Weapon weapon = weaponObject.AddComponent<Weapon>();
		weapon.prefabBullet = bullet;
		weapon.shootSound = shot;
		weapon.reloadSound = reload;
		weaponObject.AddComponent<AudioSource>();
		weaponObject.AddComponent<AudioSourceTimeScaled>();
		return Host.Prefab(go);
	}
}
