// The host: plays Unity's part for the game's scripts and no more. It registers the "Menu" and
// "RaceScene" builders, which create the objects the scene files would hold with plain inspector
// values (each object named after the field it fills), loads "Menu", then reads one command a line
// from standard input and steps the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Length of every frame the host steps, in seconds before Time.timeScale is applied; "wait 1"
	/// therefore runs about twenty frames.
	/// </summary>
	public const float Frame = 0.05f;

	public static void Main()
	{
		Start();
		string line;
		// Reading stops at the quit command, when a script sets Engine.quit, or when standard
		// input ends and ReadLine gives null.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		// Builders are keyed by the scene name that Engine.Load looks up, both here and when a
		// script loads a scene.
		Engine.scenes["Menu"] = BuildMenu;
		Engine.scenes["RaceScene"] = BuildRace;
		Engine.quit = false;
		Engine.Load("Menu");
		// One frame runs after the load, so the menu scripts' Start and first Update have run
		// before the first command is read.
		Engine.Step(Frame);
	}

	/// <summary>Carries out one command; all but wait, show and quit take one frame, and one more when it loads a scene.</summary>
	public static void Run(string line)
	{
		// Words are split on spaces with empty entries dropped, so extra spaces are harmless and a
		// blank line does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : null;
		// The second word is looked up for every command, though only touch, enable and show use
		// the object.
		GameObject target = arg == null ? null : Find(arg);
		// Cases are tried in order, so each guarded touch, enable or show case is tried before the
		// bare labels that report a missing object.
		switch (words[0])
		{
			// Every word after the method name is a candidate whole-number argument, so "click
			// Name 3" looks for a method Name taking one int.
			case "click": Click(arg, words.Skip(2).ToArray()); break;
			// The press lasts only until the end of the next frame, when Engine.Step clears the
			// pressed set.
			case "key": Engine.Press(arg); break;
			case "touch" when target != null: Touch(target); break;
			// Turning the object off and on sends OnEnable to its components once its hierarchy is
			// active. Under an inactive parent it stays inactive and nothing is sent.
			case "enable" when target != null: target.SetActive(false); target.SetActive(true); break;
			// show and wait return before the shared frame step below, so show advances no time.
			case "show" when target != null: Console.WriteLine(Show(target)); return;
			// A missing or non-numeric time fails TryParse and falls through to the usage text.
			// Zero or a negative time steps no frames, and the loop also stops as soon as a script
			// sets quit.
			case "wait" when float.TryParse(arg, out float seconds):
				for (float t = 0; t < seconds && !Engine.quit; t += Frame) Engine.Step(Frame);
				return;
			case "quit": Engine.quit = true; return;
			case "touch": case "enable": case "show": Console.WriteLine("No object named " + arg); return;
			default: Console.WriteLine("Commands: click Method [number], key Button, touch object, enable object, wait seconds, show object, quit"); return;
		}
		// Step returns true when a scene finished loading at the end of that frame. The extra
		// frame lets the new scene's scripts run Start and Update before the next command.
		if (Engine.Step(Frame)) Engine.Step(Frame);
	}

	public static GameObject Find(string name)
	{
		// An active object of that name wins; otherwise the first inactive one in creation order,
		// so hidden panels can still be shown or enabled. The result is null when no object has
		// the name.
		return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? Engine.objects.FirstOrDefault(g => g.name == name);
	}

	/// <summary>A button press: the public method of that name on the scene's scripts.</summary>
	static void Click(string method, string[] args)
	{
		// FindObjectsOfType yields only scripts on active objects, in creation order, so a method
		// on a script of a hidden panel is not found.
		foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			// A click with no method name looks up the empty name, which matches nothing, and ends
			// at the message below.
			MethodInfo info = m.GetType().GetMethod(method ?? "", BindingFlags.Public | BindingFlags.Instance);
			// A method qualifies only when its parameter count equals the number of words given
			// and every parameter is an int.
			if (info == null || info.GetParameters().Length != args.Length || info.GetParameters().Any(p => p.ParameterType != typeof(int))) continue;
			// A qualifying method paired with a word that is not a whole number stops the search
			// at once; later scripts are not tried.
			if (!args.All(a => int.TryParse(a, out _))) break;
			// The call goes through Engine.Send, so an exception thrown inside the method is
			// logged instead of ending the host.
			Engine.Send(m, method, args.Select(a => (object)int.Parse(a)).ToArray());
			return;
		}
		Console.WriteLine("No button calls " + method + " with " + args.Length + " whole number(s)");
	}

	/// <summary>The player bike reaches the object: it is moved there and the object's triggers fire.</summary>
	static void Touch(GameObject target)
	{
		// Only an active object tagged Player counts. The race builder makes all four bikes
		// inactive, so touch fails until a script activates one.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null) { Console.WriteLine("No player bike in this scene"); return; }
		// The bike is moved onto the object's world position before the triggers fire, so scripts
		// that read its position see it there.
		player.transform.position = target.transform.position;
		// Only scripts on the target itself are told, not those on its children. Each receives the
		// bike's Collider, and Send skips any script with no one-argument OnTriggerEnter.
		foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
			Engine.Send(m, "OnTriggerEnter", player.GetComponent<Collider>());
	}

	/// <summary>The object's state: active, position, each component's plain values, and its child rows' texts.</summary>
	public static string Show(GameObject g)
	{
		List<string> lines = new List<string> { g.name + (g.activeInHierarchy ? " (active)" : " (inactive)") + " at " + g.transform.position };
		foreach (Component c in g.GetComponents<Component>())
		{
			// Members declared on Object or Component, such as name and transform, are left out,
			// and so are properties with index parameters. Only string, value-type and Unity
			// object values are printed, objects by name, so nulls, arrays and other references
			// are dropped.
			IEnumerable<string> values = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component))
				.Select(m => (m.Name, Value: m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null))
				.Where(v => v.Value is string || v.Value is ValueType || v.Value is UnityEngine.Object)
				.Select(v => v.Name + "=" + (v.Value is UnityEngine.Object o ? o.name : v.Value));
			lines.Add("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
		// A direct child becomes a row only if it or its descendants hold Text on active objects.
		// Their texts are joined with bars, and an Image on the child itself adds its colour.
		foreach (Transform child in g.transform.children)
		{
			Text[] texts = child.GetComponentsInChildren<Text>();
			Image image = child.GetComponent<Image>();
			if (texts.Length > 0) lines.Add("  row: " + string.Join(" | ", texts.Select(t => t.text)) + (image ? ", colour " + image.color : ""));
		}
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// The position is set as local and kept by SetParent(parent, false), so it is relative to the
	/// parent. Every builder call that passes both a position and a parent uses a parent at the
	/// origin, so those positions are also world positions.
	/// </summary>
	static GameObject Obj(string name, bool active = true, Transform parent = null, Vector3 position = default)
	{
		GameObject g = new GameObject(name);
		// During a build SetActive only records the flag, because Engine.building holds activation
		// back until the whole scene exists.
		g.SetActive(active);
		g.transform.localPosition = position;
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	static T Add<T>(string name, bool active = true, Transform parent = null, Vector3 position = default) where T : Component, new()
	{
		return Obj(name, active, parent, position).AddComponent<T>();
	}

	/// <summary>
	/// make is called for indexes 0 to count-1 in order, so Many(4, ...) creates objects suffixed 0
	/// to 3 in that order.
	/// </summary>
	static T[] Many<T>(int count, Func<int, T> make)
	{
		return Enumerable.Range(0, count).Select(make).ToArray();
	}

	static void BuildMenu()
	{
		// This runs while Engine.building is set, so no script wakes until Load has created the
		// whole scene.
		Menu menu = Add<Menu>("Menu");
		menu.dialogues = new Dialogues
		{
			mainMenu = Obj("mainMenu"),
			playerSelection = Obj("playerSelection", false),
			levelSelection = Obj("levelSelection", false),
			ModeSelection = Obj("ModeSelection", false),
			buyPanel = Obj("buyPanel", false),
			InsufficientPanel = Obj("InsufficientPanel", false),
			playerLockImage = Obj("playerLockImage", false),
			iapPanel = Obj("iapPanel", false),
			loading = Obj("loading", false),
			exitPanel = Obj("exitPanel", false),
			rateUsPanel = Obj("rateUsPanel", false),
			unlockAll = Obj("unlockAll", false)
		};
		// Level i gets enemyLevel 8 + i, so level 0 gets 8 and level 9 gets 17.
		menu.levs = Many(10, i => new Levels { currentLev = i, enemyLevel = 8 + i });
		// Four presets, one per bike. SaveAndLoadManager.CreateDefualtSave sizes its bikes array
		// by this length, so the first save holds four bikes, as many as players and playerPrices
		// here.
		menu.speedPresets = new int[] { 40, 45, 50, 55 };
		menu.players = Many(4, i => Obj("players" + i, false));
		menu.playerPrices = new int[] { 0, 800, 2000, 4000 };
		menu.menuCamAnimator = Add<Animator>("menuCamAnimator");
		menu.ScreenAnimator = Add<Animator>("ScreenAnimator");
		menu.selectedLevel = new Levels();
		menu.levelBtnContainer = Obj("levelBtnContainer").transform;
		// Ten level buttons under levelBtnContainer, where button i sits beside levs[i]. Each is
		// built non-interactable, with a child named "lock" plus i.
		for (int i = 0; i < 10; i++)
		{
			Button level = Add<Button>("level" + i, true, menu.levelBtnContainer);
			level.interactable = false;
			Obj("lock" + i, true, level.transform);
		}
		menu.balanceText = Add<Text>("balanceText");
		menu.priceText = Add<Text>("priceText");
		menu.specBar = Add<Image>("specBar");
		menu.buyAndPlayBtn = Many(4, i => Add<Button>("buyAndPlayBtn" + i));
		menu.loadingSlider = Add<Slider>("loadingSlider");
		menu.UpgradeButton = Add<Button>("UpgradeButton");
		// The two texts are separate children, so "show UpgradeButton" prints them as two rows.
		Add<Text>("upgradeLabel", true, menu.UpgradeButton.transform);
		Add<Text>("upgradePrice", true, menu.UpgradeButton.transform);
		menu.BGSource = Add<AudioSource>("BGSource");
		menu.bgClips = new AudioClip[] { new AudioClip { name = "menuMusic" }, new AudioClip { name = "levelsMusic" } };
		menu.messageArray = new string[0];
		menu.normal = new AudioMixerSnapshot { name = "normal" };
		menu.paused = new AudioMixerSnapshot { name = "paused" };
		menu.unlockAllButton = Obj("unlockAllButton");
		menu.LevelBackground_Image = Obj("LevelBackground_Image");
		menu.PrevButton = Obj("PrevButton", false);
		menu.NextButton = Obj("NextButton");
	}

	static readonly Vector3 Lake = new Vector3(500, 0, 0);

	/// <summary>Level i's route: five points on a circle of radius 60 round the lake, turned by 36° a level.</summary>
	static Vector3 OnCircle(int level, float step)
	{
		// Steps 0 to 4 give five points 72° apart. For level 1, step 0 the angle is 36°, so sin
		// and cos times 60 put the point near (535.3, 0, 48.5).
		float angle = (level * 36 + step * 72) * Mathf.Deg2Rad;
		return Lake + new Vector3((float)Math.Sin(angle), 0, (float)Math.Cos(angle)) * 60;
	}

	static void BuildRace()
	{
		GameManager gm = Add<GameManager>("GameManager");
		AudioManager audio = Add<AudioManager>("AudioManager");
		AudioSource background = Add<AudioSource>("Background_SFX");
		background.Play();
		audio.sfx = new SFX_Objects
		{
			Background_SFX = background.gameObject,
			FXAudioSource = Add<AudioSource>("FXAudioSource"),
			LevelCompleteSFX = new AudioClip { name = "LevelCompleteSFX" },
			LevelFailedSFX = new AudioClip { name = "LevelFailedSFX" },
			CoundDownSFX = Obj("CoundDownSFX")
		};
		Camera camera = Add<Camera>("MainCamera");
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<BikeCamera>();
		Add<Pointer>("pointer");

		gm.levelComplete = Obj("levelComplete", false);
		gm.levelFailed = Obj("levelFailed", false);
		gm.finalComplete = Obj("finalComplete", false);
		gm.pause = Obj("pause", false);
		gm.exit = Obj("exit", false);
		gm.pointText = Add<Text>("pointText");
		gm.CoinsBar = Obj("CoinsBar", false);
		gm.countDownText = Add<Text>("countDownText");
		gm.countDownText.enabled = false;
		gm.countDownText.gameObject.AddComponent<Animator>();
		gm.EndText = Add<Text>("EndText");
		gm.GameplayUI = Obj("GameplayUI");
		gm.loading = Obj("loading", false);
		gm.loadingSlider = Add<Slider>("loadingSlider");
		// Four inactive sliders, one per bike. Each has an active Image child whose name is the
		// slider's name plus Fill.
		gm.bikeSLiders = Many(4, i => Add<Slider>("bikeSLiders" + i, false));
		foreach (Slider s in gm.bikeSLiders) Add<Image>(s.name + "Fill", true, s.transform);
		gm.timeBonusText = Add<Text>("timeBonusText");
		gm.totalScoreText = Add<Text>("totalScoreText");
		gm.failText = Add<Text>("failText");

		// The row prefabs start inactive. The fields position, name, clearTime, gamePosition and
		// gameName point at the prefabs' own Text children.
		gm.gameLeaderBoardPrefab = Add<Image>("gameLeaderBoardPrefab", false).gameObject;
		gm.gamePosition = Add<Text>("gamePosition", true, gm.gameLeaderBoardPrefab.transform);
		gm.gameName = Add<Text>("gameName", true, gm.gameLeaderBoardPrefab.transform);
		gm.gameLeaderBoardContainer = Obj("gameLeaderBoardContainer").transform;
		gm.leaderBoardPrefab = Add<Image>("leaderBoardPrefab", false).gameObject;
		gm.position = Add<Text>("position", true, gm.leaderBoardPrefab.transform);
		gm.name = Add<Text>("name", true, gm.leaderBoardPrefab.transform);
		gm.clearTime = Add<Text>("clearTime", true, gm.leaderBoardPrefab.transform);
		gm.leaderBoardContainer = Obj("leaderBoardContainer").transform;

		// Four player bikes, all inactive at the lake centre and tagged Player. Bike i gets
		// bikePower 100 + 10i, so bike 3 has 130.
		gm.playerBikes = Many(4, i =>
		{
			GameObject bike = Obj("playerBikes" + i, false, null, Lake);
			bike.tag = "Player";
			bike.AddComponent<Rigidbody>().mass = 1000;
			bike.AddComponent<Collider>();
			bike.AddComponent<Animator>();
			bike.AddComponent<BikeControl>().bikeSetting.bikePower = 100 + 10 * i;
			Bike rider = bike.AddComponent<Bike>();
			rider.isPLayer = true;
			rider.playerName = "You";
			rider.splashParticls = new ParticleSystem[0];
			BikePlayer player = bike.AddComponent<BikePlayer>();
			player.BikerMan = Add<BikeAnimation>("BikerMan" + i, true, bike.transform).gameObject;
			player.cameraViews = new Transform[] { Obj("cameraViews" + i, true, bike.transform).transform };
			// The ragdoll child is tagged RagDoll and holds a Rigidbody on a child of its own.
			GameObject ragDoll = Obj("RagDoll" + i, true, bike.transform);
			ragDoll.tag = "RagDoll";
			Add<Rigidbody>("ragDollBody" + i, true, ragDoll.transform);
			return bike;
		});

		gm.checkPoint = Obj("checkPoint");
		gm.checkPoint.AddComponent<AudioSource>();
		gm.checkPoint.AddComponent<CheckPoints>().pickEffect = Add<ParticleSystem>("pickEffect");
		StartPoints start = Add<StartPoints>("startPoint");
		start.countDown = Add<AudioSource>("countDown");
		Obj("startGate", true, start.transform);
		gm.startPoint = start.gameObject;

		// Ten inactive routes, one per level, each holding five active waypoints on that level's
		// circle.
		gm.wayPointContainers = Many(10, i =>
		{
			Transform route = Obj("wayPointContainers" + i, false).transform;
			for (int k = 0; k < 5; k++) Obj("wayPoint" + i + "_" + k, true, route, OnCircle(i, k));
			return route;
		});
		gm.startPointContainer = Obj("startPointContainer").transform;
		gm.spawnPointContainer = Obj("spawnPointContainer").transform;
		for (int i = 0; i < 10; i++)
		{
			// Start points sit 28.8° and spawn points 36° before the route's first waypoint, that
			// is 0.4 and 0.5 of the 72° step.
			Obj("startPoints" + i, false, gm.startPointContainer, OnCircle(i, -0.4f));
			Obj("spawnPoints" + i, true, gm.spawnPointContainer, OnCircle(i, -0.5f));
		}
		gm.BonusPoints = Obj("BonusPoints", false);
		// Three bonus points lie 30 units past the lake centre on z, at x offsets -20, 0 and 20.
		gm.bonusPoints = Many(3, k => Obj("bonusPoints" + k, true, gm.BonusPoints.transform, Lake + new Vector3(20 * k - 20, 0, 30)).transform);
		gm.BonusSpawnPoint = Obj("BonusSpawnPoint", true, null, Lake).transform;
		gm.instruction = Obj("instruction", false);
		gm.instructionText = Add<Text>("instructionText");
		gm.instructionString = new string[] { "Pass every checkpoint before a rival finishes its lap, and beware of the shark." };
		gm.ModeInstructionText = "Collect the coins before the time runs out.";
		gm.Timer = Obj("Timer", false);
		gm.Timer_txt = Add<Text>("Timer_txt");

		// The water is on layer 4 and is scaled to a flat 4000 by 4000 collider; the shark is
		// given this object below.
		GameObject water = Obj("water");
		water.layer = 4;
		water.AddComponent<MeshCollider>();
		water.transform.localScale = new Vector3(4000, 0.1f, 4000);

		// Three rivals, active from the start, at x offsets -4, 0 and 4 from the lake centre.
		for (int r = 0; r < 3; r++)
		{
			GameObject rival = Obj("rival" + r, true, null, Lake + new Vector3(4 * r - 4, 0, 0));
			rival.AddComponent<Rigidbody>();
			rival.AddComponent<Collider>();
			rival.AddComponent<Animator>();
			BikeAI ai = rival.AddComponent<BikeAI>();
			ai.playerName = "Rival " + (r + 1);
			ai.tiltAngle = 20;
			ai.bikeBody = Obj("bikeBody" + r, true, rival.transform).transform;
			ai.splashParticls = new ParticleSystem[] { Add<ParticleSystem>("splashParticls" + r, true, rival.transform) };
		}

		// The shark starts at (0, 0, 15), about 500 units from the course. Its NavMeshAgent and
		// its script are both given speed 3.
		NavMeshRandomMove shark = Add<NavMeshRandomMove>("shark", true, null, new Vector3(0, 0, 15));
		shark.gameObject.AddComponent<NavMeshAgent>().speed = 3;
		shark.gameObject.AddComponent<Animator>();
		Obj("Jaws", true, shark.transform);
		shark.water = water;
		shark.speed = 3;
		shark.newTarget = 5;
		shark.maxRange = 400;
		shark.nearRange = 4;

		// The coin burst starts inactive. Its sprite, position, canvas parent and audio source are
		// separate active objects.
		instansiatePartical burst = Add<instansiatePartical>("coinBurst", false);
		burst.particalSprite = Add<Image>("particalSprite").gameObject;
		burst.pos = Obj("pos").transform;
		burst.cam = camera;
		burst.canvasParent = Obj("canvasParent");
		burst.audioSource = Add<AudioSource>("audioSource");
		burst.audioClips = new AudioClip[] { new AudioClip { name = "coin1" }, new AudioClip { name = "coin2" } };
	}
}
