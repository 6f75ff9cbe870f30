/*
 * Builds the game's whole object tree in code and keeps the main components in public fields so
 * the driving program can reach them. The constructor runs BuildManagers, BuildWorld and
 * BuildMenus in that order, because each later step binds buttons and fields to objects the
 * earlier steps made. Small static helpers each make one named child at a local position and
 * usually attach one component to it. Buttons get an Image plus click listeners that run in the
 * order they are passed. The level list made in BuildWorld is shared with the level select screen,
 * and one two-sprite star array is shared by three screens.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the editor's scene would be: every object is made under an
/// inactive root, its fields are filled, then the root is activated. Content is kept as prefabs
/// under an inactive holder, so they never wake. Art is blank placeholder sprites.
/// </summary>
public class Scene
{
	/// <summary>
	/// The root holds everything. The prefabs holder is its child and stays switched off itself, so
	/// objects under it stay inactive in the hierarchy even after the root is activated.
	/// </summary>
	public GameObject root, prefabs;
	public GameStateManager gameState;
	public APICaller apiCaller;
	public SoundManager sound;
	public StatisticsManager statistics;
	public LevelSpawner spawner;
	public InputManager input;
	public TimePauser timePauser;
	public InAppsManagerK inApps;
	public PlayerLives lives;
	public LevelSelectUI levelSelect;
	public ShardCounterUI shardCounter;
	public EndUI end;
	public PauseUI pause;
	public OptionsUI options;
	public DailyRewardsPopup dailyReward;
	public PowerUpPopup powerUps;
	public CashShopPopup cashShop;
	public RatePopup rate;
	/// <summary>
	/// Filled in BuildWorld and handed unchanged to the level select screen in BuildMenus.
	/// </summary>
	public LevelInfo[] levels;
	/// <summary>
	/// The same object is given to the spawner as curPlayer; it is made under prefabs, so it starts
	/// inactive.
	/// </summary>
	public GameObject player;

	/// <summary>
	/// Static, so this one placeholder is made once per process and reused by every Scene,
	/// including those built on later launches.
	/// </summary>
	static readonly Sprite blank = SpriteNamed("blank");

	public Scene()
	{
		root = new GameObject("Scene");
		root.SetActive(false);
		prefabs = Child("Prefabs", root.transform);
		prefabs.SetActive(false);

		// BuildMenus binds buttons to methods of apiCaller, statistics, timePauser and inApps and
		// reads levels, all of which the two calls above set, so this order must hold.
		BuildManagers();
		BuildWorld();
		BuildMenus();

		root.SetActive(true);
	}

	/// <summary>
	/// The sprite carries nothing but its name, and that name is what the screen printout shows for
	/// images and world sprites.
	/// </summary>
	static Sprite SpriteNamed(string name) { return new Sprite { name = name }; }

	static Sprite[] Sprites(params string[] names) { return names.Select(SpriteNamed).ToArray(); }

	static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// Passing false keeps the child's local values, so the localPosition set next is measured
		// from the parent; z is always 0.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// Each call makes a fresh child, so every component built this way sits alone on an object
	/// named after it.
	/// </summary>
	static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		return Child(name, parent, x, y).AddComponent<T>();
	}

	static Canvas NewCanvas(string name, Transform parent, int order = 0, bool shown = true)
	{
		Canvas canvas = Add<Canvas>(name, parent);
		canvas.sortingOrder = order;
		canvas.enabled = shown;
		return canvas;
	}

	static TMP_Text Text(string name, Transform parent, string text = "")
	{
		TMP_Text t = Add<TMP_Text>(name, parent);
		t.text = text;
		return t;
	}

	static Image Img(string name, Transform parent, Sprite sprite = null)
	{
		Image image = Add<Image>(name, parent);
		image.sprite = sprite;
		// Plain images are kept from taking pointer hits; the Image that Btn adds keeps the
		// default, so buttons still receive touches.
		image.raycastTarget = false;
		return image;
	}

	static Button Btn(string name, Transform parent, params UnityAction[] actions)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// Listeners run in the order given. For example, the Play button first runs ls.SelectLevel
		// and then gameState.InGame.
		foreach (UnityAction action in actions) button.onClick.AddListener(action);
		return button;
	}

	static Image[] StarSlots(string prefix, Transform parent)
	{
		// Always five slots, named "prefix 1" through "prefix 5", in that order.
		return Enumerable.Range(1, 5).Select(i => Img(prefix + " " + i, parent)).ToArray();
	}

	static AudioClip Clip(string name, float seconds)
	{
		// One channel at 44100 Hz, so the sample count is seconds times 44100; for example, 0.5 s
		// gives 22050 samples, which is a length of 0.5 s.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	void BuildManagers()
	{
		Transform t = root.transform;
		Add<FPSLimit>("FPS Limit", t);
		Add<EditorControls>("Editor Controls", t);
		Add<AppOpenTracker>("App Open Tracker", t);
		inApps = Add<InAppsManagerK>("In Apps Manager", t);
		timePauser = Add<TimePauser>("Time Pauser", t);
		lives = Add<PlayerLives>("Player Lives", t);
		// Placed at the root's origin; the camera object carries only the shaker here.
		Add<Screenshaker>("Main Camera", t, 0, 0);

		apiCaller = Add<APICaller>("API Caller", t);
		// These keys match the ones the Cash Shop buttons pass to inApps.BuyProduct in
		// BuildPopups.
		apiCaller.cashShopMenu = new[]
		{
			new CashShopMenuItem { key = "shards_500", shardReward = 500 },
			new CashShopMenuItem { key = "remove_popup", shardReward = 100, removePopup = true },
		};

		sound = Add<SoundManager>("Sound Manager", t);
		Add<AudioSource>("BGM", sound.transform);
		Add<AudioSource>("SFX", sound.transform);
		// Index 0 is the menu track and 1 the in-game track; every effect clip below lasts half a
		// second.
		sound.bgmList = new[] { Clip("Menu", 60), Clip("Game", 60) };
		sound.sfxList = new[] { "Button", "Move", "Direction Switch", "Direction Switch Hold", "Shooting Star", "Hit",
			"Last Life Warning", "Death", "Shard", "Star", "Purchase", "Start Level" }.Select(n => Clip(n, 0.5f)).ToArray();

		statistics = Add<StatisticsManager>("Statistics Manager", t);
		// Three goals use the default Total type; only the direction-change goal counts within a
		// single run.
		statistics.achievementData = new[]
		{
			Achievement(GPGSIds.achievement_first_step, StatisticCheckData.StatisticCategory.TimesPlayed, 1),
			Achievement(GPGSIds.achievement_first_star, StatisticCheckData.StatisticCategory.StarCount, 1),
			Achievement(GPGSIds.achievement_novice_dodger, StatisticCheckData.StatisticCategory.AvoidObject, 3),
			Achievement(GPGSIds.achievement_nimble_cat, StatisticCheckData.StatisticCategory.DirectionChange, 5, StatisticCheckData.StatisticType.Run),
		};
	}

	static StatisticCheckData Achievement(string id, StatisticCheckData.StatisticCategory category, int target,
		StatisticCheckData.StatisticType type = StatisticCheckData.StatisticType.Total)
	{
		StatisticCheckData data = ScriptableObject.CreateInstance<StatisticCheckData>();
		data.id = id;
		data.category = category;
		data.statisticType = type;
		data.target = target;
		return data;
	}

	void BuildWorld()
	{
		Transform world = Child("World", root.transform).transform;
		// Placed at y 4 inside World; the points set below are also local to World, with spawn
		// start at y 6, cleanup at y -7 and the player anchor at y -3.
		spawner = Add<LevelSpawner>("Level Spawner", world, 0, 4);
		spawner.playArea = Child("Play Area", world).transform;
		spawner.spawnStart = Child("Spawn Start", world, 0, 6).transform;
		spawner.spawnClean = Child("Spawn Clean", world, 0, -7).transform;
		spawner.playerAnchorPoint = Child("Player Anchor", world, 0, -3).transform;
		spawner.curPlayer = player = Player();
		// All of these are made under the inactive prefabs holder, so none of them runs until
		// something copies it out.
		spawner.levelContents = new[]
		{
			Obstacle("Asteroid A"), Obstacle("Asteroid B"), Obstacle("Asteroid C"), MovingAsteroid(), Mine(),
			Pickup("Shard", Collectible.CollectType.Shard, 5), Pickup("Star 1", Collectible.CollectType.Star, 20, 1),
			Pickup("Star 2", Collectible.CollectType.Star, 20, 2), Pickup("Star 3", Collectible.CollectType.Star, 20, 3),
			Obstacle("Shooting Star", true),
		};

		// A single dot prefab is shared by the path drawers of every level.
		GameObject point = Child("Path Point", prefabs.transform);
		point.AddComponent<SpriteRenderer>().sprite = blank;
		point.AddComponent<PathDrawPoint>();

		// Path points are flat x,y pairs. Markers alternate a content name with an int height
		// inside the level section; for example, Nebula puts "Shard" at y 1 and "Star 3" at y 33.
		levels = new[]
		{
			Level("Nebula", LevelInfo.Difficulty.Normal, GPGSIds.leaderboard_tent, 0, 0, point,
				new[] { -1f, 0, 1, 0 }, "Shard", 1, "Asteroid", 5, "Star 1", 9, "Moving Asteroid H", 13, "Mine", 17,
				"Star 2", 21, "Shooting Star", 25, "Asteroid", 29, "Star 3", 33),
			Level("Vortex", LevelInfo.Difficulty.Easy, GPGSIds.leaderboard_vortex, 2, 30, point,
				new[] { -1f, 0, 0, 0.5f, 1, 0 }, "Shard", 1, "Asteroid", 6, "Star 1", 12, "Mine", 18, "Asteroid", 24, "Shard", 30),
		};
	}

	/// <summary>
	/// The markers must alternate string and boxed int. A float height such as 5f would throw an
	/// InvalidCastException when unboxed, and an odd count would read past the end.
	/// </summary>
	LevelInfo Level(string name, LevelInfo.Difficulty difficulty, string id, int stars, int shards, GameObject point,
		float[] pathPoints, params object[] markers)
	{
		LevelInfo info = ScriptableObject.CreateInstance<LevelInfo>();
		info.name = name;
		info.id = id;
		info.difficulty = difficulty;
		info.starUnlockReq = stars;
		info.shardUnlockReq = shards;
		info.playerMoveSpd = 0.5f;
		info.bg = SpriteNamed("bg " + name.ToLower());

		GameObject path = Child("Path " + name, prefabs.transform);
		path.AddComponent<PathInfo>();
		PathDrawer drawer = path.AddComponent<PathDrawer>();
		drawer.pointPrefab = point;
		drawer.localSpacePath = true;
		// Each pair becomes one child. For example, Vortex's {-1,0, 0,0.5, 1,0} gives P0 at
		// (-1,0), P1 at (0,0.5) and P2 at (1,0); an odd length throws IndexOutOfRangeException.
		for (int i = 0; i < pathPoints.Length; i += 2) Child("P" + i / 2, path.transform, pathPoints[i], pathPoints[i + 1]);
		info.playerPath = path;

		GameObject section = Child("Section " + name, prefabs.transform);
		section.AddComponent<LevelScroller>().scrollSpd = 1.5f;
		section.AddComponent<LevelRecycler>();
		// Each marker becomes an empty LevelContentSpawner child, named after the content and set
		// at its height.
		for (int i = 0; i < markers.Length; i += 2)
			Add<LevelContentSpawner>((string)markers[i], section.transform, 0, (int)markers[i + 1]);
		// At y 40 the end lies past the last marker of both levels (33 and 30).
		Transform levelEnd = Child("Level End", section.transform, 0, 40).transform;
		Add<CircleCollider2D>("End Trigger", levelEnd).radius = 4;
		// The trigger script goes on the same object as the collider, since trigger messages reach
		// only components on the collider's own object.
		levelEnd.Find("End Trigger").gameObject.AddComponent<LevelEndTrigger>();
		info.level = section;
		return info;
	}

	GameObject Player()
	{
		GameObject p = Child("Player", prefabs.transform);
		// Both the body and the pickup child are tagged Player, so either collider can be the one
		// another object touches.
		p.tag = "Player";
		p.AddComponent<CircleCollider2D>().radius = 0.3f;
		PathNav nav = p.AddComponent<PathNav>();
		nav.inputAction = PathNav.InputAction.Reverse;
		nav.affectedByHold = true;
		nav.pathEndAction = PathNav.PathEndAction.Reverse;
		nav.startPoint = 0.5f;
		p.AddComponent<PlayerCollider>();
		PlayerSpriteDamageVisual visual = p.AddComponent<PlayerSpriteDamageVisual>();
		visual.headgear = Add<SpriteRenderer>("Headgear", p.transform);
		visual.body = Add<SpriteRenderer>("Body", p.transform);
		visual.headgearState = Sprites("headgear 0", "headgear 1", "headgear 2");
		visual.bodyState = Sprites("body 0", "body 1", "body 2");
		// Only the body blinks; the headgear keeps showing.
		visual.blinkSprites = new[] { visual.body };

		GameObject pickup = Child("Pickup Collider", p.transform);
		pickup.tag = "Player";
		// The pickup collider sits on its own named layer, apart from the body's collider.
		pickup.layer = LayerMask.NameToLayer("CollectibleCollider");
		pickup.AddComponent<CircleCollider2D>();
		PlayerCollectibleCollider radius = pickup.AddComponent<PlayerCollectibleCollider>();
		radius.normalSize = 0.5f;
		radius.powerUpSize = 1.5f;
		SpriteRenderer lifeSupport = Add<SpriteRenderer>("Life Support", p.transform);
		lifeSupport.sprite = SpriteNamed("life support");
		lifeSupport.gameObject.AddComponent<PlayerLifeSupport>();
		return p;
	}

	/// <summary>
	/// Shared base for world content: a blank sprite with a circle collider of the given radius.
	/// </summary>
	GameObject Content(string name, float radius)
	{
		GameObject go = Child(name, prefabs.transform);
		go.AddComponent<SpriteRenderer>().sprite = blank;
		go.AddComponent<CircleCollider2D>().radius = radius;
		return go;
	}

	GameObject Obstacle(string name, bool shootingStar = false)
	{
		GameObject go = Content(name, 0.5f);
		go.AddComponent<CollideDamager>();
		ContinuousRotate rotate = go.AddComponent<ContinuousRotate>();
		rotate.rotateSpdRange = new Vector2(20, 60);
		rotate.randomStartRotate = rotate.randomDir = true;
		go.AddComponent<RandomScale>().scaleRange = new Vector2(0.8f, 1.2f);
		LevelContentRecycler recycler = go.AddComponent<LevelContentRecycler>();
		// A shooting star is flagged as a shooting star rather than as an obstacle, while still
		// dealing damage through CollideDamager.
		recycler.isObstacle = !shootingStar;
		recycler.isShootingStar = shootingStar;
		return go;
	}

	GameObject MovingAsteroid()
	{
		// The outer object has no collider. Its Rock child does the damage and moves along a
		// two-point path from x -1.5 to 1.5, local to this object.
		GameObject go = Child("Moving Asteroid H", prefabs.transform);
		go.AddComponent<LevelContentRecycler>().isObstacle = true;
		PathInfo path = Add<PathInfo>("Path", go.transform);
		Child("P0", path.transform, -1.5f, 0);
		Child("P1", path.transform, 1.5f, 0);
		GameObject rock = Content("Rock", 0.5f);
		// Content first parents the rock under prefabs; reparenting with false keeps its local
		// position at zero under the asteroid.
		rock.transform.SetParent(go.transform, false);
		rock.AddComponent<CollideDamager>();
		PathNav nav = rock.AddComponent<PathNav>();
		nav.path = path;
		// The chained assignment sets all four flags to true.
		nav.localSpacePath = nav.disableRecycle = nav.autoActivate = nav.randomStartPoint = true;
		nav.pathEndAction = PathNav.PathEndAction.Reverse;
		nav.moveSpd = 0.4f;
		return go;
	}

	GameObject Mine()
	{
		GameObject go = Content("Mine", 0.4f);
		go.AddComponent<Bomb>();
		go.AddComponent<LevelContentRecycler>().isObstacle = true;
		// The blast collider (radius 1.5) is much wider than the mine's own body (radius 0.4).
		Add<CircleCollider2D>("Explosion", go.transform).radius = 1.5f;
		go.transform.Find("Explosion").gameObject.AddComponent<BombExplosion>();
		return go;
	}

	GameObject Pickup(string name, Collectible.CollectType type, int points, int star = 0)
	{
		GameObject go = Content(name, 0.3f);
		Collectible collectible = go.AddComponent<Collectible>();
		collectible.type = type;
		collectible.points = points;
		collectible.starNumber = star;
		// Pickups get a recycler with its default flags, so they are marked as neither an obstacle
		// nor a shooting star.
		go.AddComponent<LevelContentRecycler>();
		return go;
	}

	void BuildMenus()
	{
		Transform t = root.transform;
		gameState = Add<GameStateManager>("Game State Manager", t);
		// Index 0 is the empty star and index 1 the lit one; level select, the in-game stars and
		// the end screen all share this array.
		Sprite[] starState = Sprites("star empty", "star lit");

		// Hidden at launch, like every screen here except the Main Menu, the Shard Counter and the
		// Input Blocker.
		Canvas policy = gameState.privacyPolicy = NewCanvas("Privacy Policy", t, 0, false);
		Text("Policy", policy.transform, "We keep your progress on this device. Please accept the privacy policy.");
		Btn("Accept", policy.transform, gameState.AcceptPrivacyPolicy);

		// The popups come first, so the menu buttons can open them.
		BuildPopups(t);

		Canvas start = gameState.start = NewCanvas("Main Menu", t);
		Text("Title", start.transform, "Space Cat");
		Btn("Level Select", start.transform, gameState.LevelSelect);
		Btn("Options", start.transform, options.Open);
		Btn("Daily Reward", start.transform, dailyReward.Open);
		Btn("Rate", start.transform, rate.Open);
		Btn("Ad For Shards", start.transform, apiCaller.AdForShardAd);
		Btn("Leaderboards", start.transform, apiCaller.ShowLeaderboards);
		Btn("Achievements", start.transform, apiCaller.ShowAchievements);
		Btn("Login", start.transform, apiCaller.Login);

		Canvas select = gameState.levelSelect = NewCanvas("Level Select Menu", t, 0, false);
		Img("Background", select.transform).gameObject.AddComponent<BGChanger>();
		levelSelect = select.gameObject.AddComponent<LevelSelectUI>();
		LevelSelectUI ls = levelSelect;
		ls.curLevelPathAnchor = Child("Path Anchor", select.transform, 0, 2).transform;
		ls.levelNumber = Text("Level Number", select.transform);
		ls.levelName = Text("Level Name", select.transform);
		ls.highscoreLabel = Text("Highscore Label", select.transform, "High score").gameObject;
		ls.highscoreCount = Text("Highscore Count", select.transform);
		ls.lockedText = Text("Locked Text", select.transform);
		// The lambdas capture ls, so Back steps the selection by -1 and Next by +1.
		ls.back = Btn("Back", select.transform, () => ls.Navigate(-1));
		ls.next = Btn("Next", select.transform, () => ls.Navigate(1));
		Img("Icon", ls.back.transform);
		Img("Icon", ls.next.transform);
		ls.playBtn = Btn("Play", select.transform, ls.SelectLevel, gameState.InGame);
		ls.powerUpBtn = Btn("Power Ups", select.transform, powerUps.Open);
		ls.cashShopBtn = Btn("Cash Shop", select.transform, cashShop.Open);
		ls.unlockBtn = Btn("Unlock", select.transform, ls.Unlock);
		ls.unlockPrice = Text("Unlock Price", select.transform);
		ls.levels = levels;
		ls.starsObtained = StarSlots("Star Slot", select.transform);
		ls.starState = starState;
		Btn("Menu", select.transform, gameState.MainMenu);

		Canvas inGame = gameState.inGame = NewCanvas("In Game", t, 0, false);
		Text("Score", inGame.transform).gameObject.AddComponent<InGameScore>();
		Text("Tutorial", inGame.transform, "Tap to turn around, hold to stop!").gameObject.AddComponent<MiniStartTutorial>();
		Text("Endless", inGame.transform, "Level complete! Endless mode").gameObject.AddComponent<EndlessNotifier>();
		InGameStarUI stars = Child("Stars", inGame.transform).AddComponent<InGameStarUI>();
		stars.stars = StarSlots("Run Star", stars.transform);
		stars.starState = starState;
		// An Image and a Button let this area take touches. Its InputButton gets its manager only
		// at the end of BuildMenus, once the input manager exists.
		GameObject inputArea = Child("Input Area", inGame.transform);
		inputArea.AddComponent<Image>();
		inputArea.AddComponent<Button>();
		InputButton inputButton = inputArea.AddComponent<InputButton>();
		Btn("Pause", inGame.transform, timePauser.PauseToggle);

		Canvas endCanvas = gameState.end = NewCanvas("Game Over", t, 0, false);
		// The bar object lives under In Game, but it drives one slider on the In Game canvas and
		// one on the Game Over canvas.
		ProgressBar progress = Child("Progress Bar", inGame.transform).AddComponent<ProgressBar>();
		progress.inGameProgressBar = Add<Slider>("Progress", inGame.transform);
		progress.endProgressBar = Add<Slider>("Final Progress", endCanvas.transform);
		end = endCanvas.gameObject.AddComponent<EndUI>();
		end.continueText = Text("Continue Text", endCanvas.transform);
		end.endScore = Text("End Score", endCanvas.transform);
		end.newHighScoreLabel = Text("New High Score", endCanvas.transform, "New high score!").gameObject;
		end.reviveShardCost = 20;
		end.reviveAdBtn = Btn("Revive Ad", endCanvas.transform, apiCaller.ReviveAd);
		// On click, shards are spent first, then the statistic is recorded and the revive is made.
		// The lambda reads shardCounter and the cost at click time, so setting shardCounter later,
		// at 527, is still in time.
		end.reviveShardBtn = Btn("Revive Shards", endCanvas.transform, () => shardCounter.DepleteShard(end.reviveShardCost),
			statistics.ReviveShardStatistic, gameState.Revive);
		end.restartBtn = Btn("Try Again", endCanvas.transform, gameState.InGame);
		end.toMenuBtn = Btn("Menu", endCanvas.transform, gameState.MainMenu);
		end.stars = StarSlots("End Star", endCanvas.transform);
		end.starState = starState;

		// Sort order 1 draws the pause screen above the order-0 screens.
		Canvas pauseCanvas = gameState.pause = NewCanvas("Pause", t, 1, false);
		pause = pauseCanvas.gameObject.AddComponent<PauseUI>();
		pause.pauseBox = Child("Pause Box", pauseCanvas.transform);
		Transform box = pause.pauseBox.transform;
		pause.pauseTitle = Text("Paused", box, "Paused").gameObject;
		pause.resumeBtn = Btn("Resume", box, timePauser.PauseToggle).gameObject;
		pause.backToMenuBtn = Btn("Back To Menu", box, pause.BackToMenu).gameObject;
		pause.backToMenuTitle = Text("Back To Menu Title", box, "Back to the menu?").gameObject;
		pause.menuYesBtn = Btn("Yes", box, gameState.MainMenu).gameObject;
		// No calls pause.Show rather than closing, which puts the pause box back.
		pause.menuNoBtn = Btn("No", box, pause.Show).gameObject;

		Canvas counter = NewCanvas("Shard Counter", t);
		shardCounter = counter.gameObject.AddComponent<ShardCounterUI>();
		shardCounter.shardImg = Img("Shard Icon", counter.transform, SpriteNamed("shard"));
		shardCounter.shardCount = Text("Shards", counter.transform);

		// Order 10 is the highest of all the canvases, and this one is enabled from the start.
		Canvas blocker = NewCanvas("Input Blocker", t, 10);
		input = blocker.gameObject.AddComponent<InputManager>();
		// The manager is given the input area's Image and its own blocking Image.
		input.inputReceiver = inputArea.GetComponent<Image>();
		input.inputBlock = Img("Input Block", blocker.transform);
		inputButton.inputManager = input;
	}

	void BuildPopups(Transform t)
	{
		// Popups use order 2, above the pause screen.
		Canvas c = NewCanvas("Options Popup", t, 2, false);
		options = c.gameObject.AddComponent<OptionsUI>();
		// The state text becomes a child of the Music button, and it is this text, not the button,
		// that is stored.
		options.musicToggleBtn = Text("Music State", Btn("Music", c.transform, () => options.Toggle("Music")).transform);
		options.sfxToggleBtn = Text("SFX State", Btn("SFX", c.transform, () => options.Toggle("SFX")).transform);
		options.deleteDataBtn = Btn("Delete Data", c.transform, options.DeleteData).gameObject;
		options.deleteDataConfirmBtn = Btn("Confirm Delete", c.transform, () => options.DeleteDataConfirm(true)).gameObject;
		options.deleteDataCancelBtn = Btn("Cancel Delete", c.transform, () => options.DeleteDataConfirm(false)).gameObject;
		Btn("Close", c.transform, options.Close);

		c = NewCanvas("Daily Reward Popup", t, 2, false);
		dailyReward = c.gameObject.AddComponent<DailyRewardsPopup>();
		dailyReward.rewardAllowedText = "Your daily reward: % shards!";
		dailyReward.rewardUnallowedText = "Reward claimed. Come back tomorrow!";
		dailyReward.rewardText = Text("Reward Text", c.transform);
		dailyReward.claimBtn = Btn("Claim", c.transform, dailyReward.GetReward).gameObject;
		dailyReward.closeBtn = Btn("Close", c.transform, dailyReward.Close).gameObject;

		c = NewCanvas("Power Up Popup", t, 2, false);
		powerUps = c.gameObject.AddComponent<PowerUpPopup>();
		powerUps.powerUps = new[]
		{
			new PowerUp { name = "Booster", description = "Score and scroll faster for one run.", price = 30 },
			new PowerUp { name = "Magnetic Field", description = "Pick things up from farther away for one run.", price = 20 },
			new PowerUp { name = "Life Support", description = "One more life for one run.", price = 40 },
		};
		// Each button's lambda captures its own index, so the buttons select power-ups 0, 1 and 2
		// and are named after the matching entries.
		powerUps.powerUpBtn = new[] { 0, 1, 2 }.Select(i => Btn(powerUps.powerUps[i].name, c.transform, () => powerUps.Select(i)).gameObject).ToArray();
		powerUps.powerUpName = Text("Power Up Name", c.transform);
		powerUps.powerUpDesc = Text("Power Up Description", c.transform);
		powerUps.powerUpPrice = Text("Power Up Price", c.transform);
		powerUps.purchaseBtn = Btn("Buy", c.transform, powerUps.Purchase);
		powerUps.donePurchaseBtn = Text("Bought", c.transform, "Done!").gameObject;
		Btn("Close", c.transform, powerUps.Close);

		c = NewCanvas("Cash Shop Popup", t, 2, false);
		cashShop = c.gameObject.AddComponent<CashShopPopup>();
		Btn("Buy 500 Shards", c.transform, () => inApps.BuyProduct("shards_500"));
		cashShop.popupPurchaseBtn = Btn("Remove Popup Ads", c.transform, () => inApps.BuyProduct("remove_popup")).gameObject;
		cashShop.popupPurchaseDoneBtn = Text("Popup Ads Removed", c.transform, "Popup ads removed").gameObject;
		Btn("Close", c.transform, cashShop.Close);

		c = NewCanvas("Rate Popup", t, 2, false);
		rate = c.gameObject.AddComponent<RatePopup>();
		rate.rateText = "Rate us and get % shards!";
		rate.rateDialogue = Text("Rate Text", c.transform);
		// Rate Now runs apiCaller.Rate first and then closes the popup.
		Btn("Rate Now", c.transform, apiCaller.Rate, rate.Close);
		Btn("Close", c.transform, rate.Close);
	}
}
