// The host's game scene: the objects, components and links that the game scripts look up, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameScene
{
	public static void Build()
	{
		GameManager gm = Obj("GameManager", null).AddComponent<GameManager>();
		gm.applePickupPrefab = Prefabs.AppleEffect;
		gm.megaDatePickupPrefab = Prefabs.DateEffect;

		// Camera rig: x follows the player, y follows part of the player's height, zoom moves the height, shake on top.
		GameObject mover = Obj("CameraMover", null);
		gm.gameCameraMover = mover.AddComponent<GameCameraMover>();
		GameObject tracker = Obj("YTracker", mover.transform);
		gm.melleroYTracker = tracker.AddComponent<MelleroYTracker>();
		GameObject height = Obj("HeightMove", tracker.transform);
		GameObject shake = Obj("Shake", height.transform);
		gm.screenShake = shake.AddComponent<Screenshake>();
		Camera cam = Camera("Main Camera", shake.transform, 380);
		cam.gameObject.tag = "MainCamera";
		gm.cameraZoom = cam.gameObject.AddComponent<OrthoZoom>();
		gm.cameraZoom.speed = 200;
		gm.cameraZoom.heightMoveTransform = height.transform;

		GameObject monster = Obj("Monster", mover.transform, -700, -150);
		gm.monsterMover = monster.AddComponent<MonsterMover>();
		gm.monsterMover.spriteRenderer = monster.AddComponent<SpriteRenderer>();
		gm.monsterMover.spriteRenderer.sprite = new Sprite("monster", new Vector2(700, 600));
		gm.monsterMover.monsterAnimator = monster.AddComponent<Animator>();
		gm.monsterMover.appearSpeed = 300;
		gm.monsterMover.retreatSpeed = 600;
		gm.monsterMover.startSeqAppearSpeed = 500;
		gm.monsterMover.startSeqRetreatSpeed = 800;

		Obj("StaticEnvironment", mover.transform).AddComponent<StaticEnvironment>();
		Layer(mover.transform, BackroundType.BackMountains, 0.1f, false);
		Layer(mover.transform, BackroundType.FrontMountains, 0.2f, true);
		Layer(mover.transform, BackroundType.Hills, 0.4f, true);
		Layer(mover.transform, BackroundType.Clouds, 0.05f, false);

		gm.playerMover = Player();
		Obj("GameControls", null).AddComponent<GameControls>().playerMover = gm.playerMover;
		gm.platformGenerator = Generator();

		MenuManager manager = Obj("MenuManager", null).AddComponent<MenuManager>();
		manager.menuSceneMode = false;

		// The GUI sits far above the world, seen by its own camera.
		GameObject gui = Obj("GUI", null, 0, 10000);
		gui.AddComponent<GUISkinSpriteChanger>();
		Camera("GUICamera", gui.transform, 540);
		gm.gameHUD = Hud(gui, gm);
		manager.resultsScreenHolder = Results(gui.transform);
		manager.continueGameScreenHolder = Continue(gui.transform);
		manager.pauseMenuHolder = Pause(gui.transform);
		manager.rateUsScreenHolder = RateUs(gui.transform);
		manager.achievementScreenHolder = Achievements(gui.transform);
		manager.unlockLevelScreenHolder = Unlock(gui.transform);
		gm.loadingScreen = MenuScene.Loading(Obj("LoadingScreen", gui.transform));
	}

	static void Layer(Transform parent, BackroundType type, float parallax, bool canFlip)
	{
		GameObject go = Obj(type.ToString(), parent, 0, 0, 400);
		VariedSpriteBackground bg = go.AddComponent<VariedSpriteBackground>();
		bg.backgroundType = type;
		bg.parallaxSpeed = parallax;
		bg.canFlip = canFlip;
		bg.holder = Obj("Holder", go.transform).transform;
	}

	// The player's feet are at its transform; the ground's top is at y -280.
	static PlayerMover Player()
	{
		GameObject go = Obj("Player", null);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		Controller(go, 200, 50);
		go.AddComponent<PlayerCollider>();
		PlayerMover p = go.AddComponent<PlayerMover>();
		// One jump lands on a level-2 floater (500 above the ground's top), a double jump on a level-3 one (700).
		p.jumpSpeed = 2600;
		p.gravity = 5800;
		p.glideSpeed = 150;
		p.minVSpeed = -2600;

		GameObject bubble = Obj("Bubble", go.transform);
		bubble.tag = "Bubble";
		bubble.layer = go.layer;
		p.bubbleAnimator = bubble.AddComponent<Animator>();
		Box(bubble, new Vector3(0, 100, 0), new Vector3(300, 300, 50), true);
		bubble.AddComponent<PickupCollider>();
		p.magnetAnimator = Anim(go.transform, "Magnet");
		p.smackDownFlash = Anim(go.transform, "SmackDownFlash");
		p.powerUpCountdown = Sprite(go.transform, "PowerUpCountdown", Art.Menu, "powerup-count-5", 0, 300);
		GameObject pickup = Obj("PickupCollider", go.transform);
		pickup.layer = go.layer;
		p.pickUpCollider = Box(pickup, new Vector3(0, 100, 0), new Vector3(150, 200, 50), true);
		pickup.AddComponent<PickupCollider>();
		return p;
	}

	static PlatformGenerator Generator()
	{
		GameObject go = Obj("PlatformGenerator", null);
		PlatformGenerator gen = go.AddComponent<PlatformGenerator>();
		gen.platformPrefab = Prefabs.Platform;
		gen.applePrefab = Prefabs.Apple;
		gen.bubblePickupPrefab = Prefabs.BubblePickup;
		gen.magnetPickupPrefab = Prefabs.MagnetPickup;
		gen.multiplierPickupPrefab = Prefabs.MultiplierPickup;
		gen.megaDatePickupPrefab = Prefabs.DatePickup;
		// The ground is one block high, so a running player meets the trigger under a level-2 floater (Platform.Setup).
		gen.maxBlocksHeight = 1;
		gen.platformHolder = Obj("PlatformHolder", go.transform, 0, -480).transform;

		// The first platform is laid in the scene under the run-in; the generator carries on from its end.
		GameObject first = Obj("FirstPlatform", gen.platformHolder, -2400, 0);
		gen.firstPlatform = first.AddComponent<Platform>();
		gen.firstPlatform.myWidth = 4400;
		Transform tiles = Obj("FrontSpriteHolder", first.transform).transform;
		for (int i = 0; i < 22; i++)
			Sprite(tiles, "FrontSprite" + i, Art.Blocks("Candyland"), "middleblock_1", 100 + i * 200, 100);
		GameObject ground = Obj("NormalCube", first.transform, 2200, 100);
		ground.transform.localScale = new Vector3(4400, 200, 50);
		gen.firstPlatform.normalCubeCollider = Box(ground, Vector3.zero, Vector3.one, false);

		tk2dSprite marker = Sprite(go.transform, "HighDistanceMarker", Art.Gui("Candyland"), "distance_board");
		marker.gameObject.tag = "HighDistanceMarker";
		HighDistanceMarker hdm = marker.gameObject.AddComponent<HighDistanceMarker>();
		hdm.boardSprite = marker;
		hdm.boxCollider = Box(marker.gameObject, Vector3.zero, Vector3.one, true);
		hdm.titleTextMesh = Label(marker.transform, "Title", "GAME_MARKER_YOUR_BEST");
		hdm.yourBestTextMesh = Label(marker.transform, "YourBest");
		gen.highDistanceMarker = hdm;
		return gen;
	}

	static GameHUD Hud(GameObject gui, GameManager gm)
	{
		GameHUD hud = gui.AddComponent<GameHUD>();
		Transform t = gui.transform;

		GameObject distance = Obj("DistanceHUD", t, -800, 480);
		hud.distanceHUDHolder = distance.transform;
		hud.distanceHUDAnimator = distance.AddComponent<Animator>();
		SkinSprite(distance.transform, "DistanceIcon", "distance_icon");
		hud.distanceTextMesh = SideLabel(distance.transform, "Distance", null, 60, 0);
		hud.timerTextMesh = SideLabel(distance.transform, "Timer", null, 60, -50);

		GameObject power = Obj("PowerHUD", t, -100, 480);
		hud.powerHUDHolder = power.transform;
		hud.powerHUDAnimator = power.AddComponent<Animator>();
		hud.powerMeterBars = new GameObject[5];
		for (int i = 0; i < 5; i++)
			hud.powerMeterBars[i] = SkinSprite(power.transform, "PowerBar" + i, "power_bar", i * 50).gameObject;
		hud.x2Indicator = SkinSprite(power.transform, "X2", "x2_icon", 300);

		GameObject fruit = Obj("FruitHUD", t, 300, 480);
		hud.fruitHUDHolder = fruit.transform;
		hud.fruitHUDAnimator = fruit.AddComponent<Animator>();
		hud.applesFlyerTarget = SkinSprite(fruit.transform, "FruitIcon", "fruit_icon").transform;
		hud.applesCountTextMesh = SideLabel(fruit.transform, "Fruit", null, 60, 0);
		hud.datesFlyerTarget = SkinSprite(fruit.transform, "DateIcon", "date_icon", 200).transform;
		hud.datesCountTextMesh = SideLabel(fruit.transform, "Dates", null, 260, 0);

		GameObject pause = Obj("PauseHUD", t, 800, 480);
		hud.pauseHUDHolder = pause.transform;
		hud.pauseHUDAnimator = pause.AddComponent<Animator>();
		Button(pause.transform, "Pause", "Pause_Button", gui);

		string[] intro = { "intro_3", "intro_2", "intro_1", "intro_go" };
		hud.introTextImages = new GameObject[intro.Length];
		for (int i = 0; i < intro.Length; i++)
			hud.introTextImages[i] = Sprite(t, "Intro" + i, Art.Menu, intro[i]).gameObject;
		hud.gameOverTextMesh = Label(t, "GameOver", "GAME_OVER", 0, 200);

		GameObject tap = Obj("TapHolder", t);
		hud.tapHolder = tap;
		hud.tapBoardSprite = SkinSprite(tap.transform, "TapBoard", "blank_board");
		hud.tapTextMesh = Label(tap.transform, "Tap", "GAME_TAP", 22, 100).transform;
		hud.tapX3TextMesh = Label(tap.transform, "TapX3", "GAME_TAP_X3", 183, 100).transform;
		hud.tapSprites = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
			hud.tapSprites[i] = Sprite(tap.transform, "TapSprite" + i, Art.Menu, "tap_icon", -100 + i * 100, -50);

		GameObject notice = Obj("AchievementNotice", t, 0, 300);
		hud.achievementAnimator = notice.AddComponent<Animator>();
		hud.achievementUnlockedTextMesh = Label(notice.transform, "AchievementText");

		hud.tutorialPopup = Popup(t, "TutorialPopup", true);
		hud.tutorialPopupInGame = Popup(t, "TutorialPopupInGame", false);

		GameObject debugInfo = Obj("DebugInfo", t);
		hud.debugInfoHolder = debugInfo.transform;
		hud.debugGameState = Obj("DebugGameState", debugInfo.transform).AddComponent<tk2dTextMesh>();
		hud.debugPlayerAction = Obj("DebugPlayerAction", debugInfo.transform).AddComponent<tk2dTextMesh>();
		hud.debugGameSpeed = Obj("DebugGameSpeed", debugInfo.transform).AddComponent<tk2dTextMesh>();
		GameObject debugButtons = Obj("DebugButtons", t);
		hud.debugButtonsHolder = debugButtons.transform;
		hud.debugGameOverButton = Button(debugButtons.transform, "DebugGameOver", "Cheat_GameOver", gm.gameObject).gameObject;
		hud.debugPowerButton = Button(debugButtons.transform, "DebugPower", "Cheat_Power", gm.gameObject).gameObject;
		hud.debugCandyShowerButton = Button(debugButtons.transform, "DebugSpeedBoost", "Cheat_Speedboost", gm.gameObject).gameObject;
		hud.debugFPS = Obj("DebugFPS", t);
		return hud;
	}

	static TutorialPopup Popup(Transform parent, string name, bool pauser)
	{
		GameObject go = Obj(name, parent, 0, 100);
		TutorialPopup popup = go.AddComponent<TutorialPopup>();
		popup.boardSprite = SkinSprite(go.transform, "Board", "blank_board");
		popup.instuctionsTextMesh = Label(go.transform, "Instructions", null, 0, 30);
		popup.countHolder = Obj("CountHolder", go.transform, 0, -60);
		popup.countSprites = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
			popup.countSprites[i] = Sprite(popup.countHolder.transform, "Count" + i, Art.Menu, "tap_icon", -100 + i * 100);
		if (pauser)
			Button(go.transform, "Close", "TutorialClose_Button", go, 0, -150, "TUTORIAL_CLOSE");
		return popup;
	}

	static ResultsMenu Results(Transform parent)
	{
		GameObject go = Obj("ResultsMenu", parent);
		ResultsMenu r = go.AddComponent<ResultsMenu>();
		Transform t = go.transform;
		r.boardSprite = SkinSprite(t, "Board", "results_board");
		r.distanceIconSprite = SkinSprite(t, "DistanceIcon", "distance_icon", 0, 200);
		r.distanceTitleTextMesh = Label(t, "DistanceTitle", "RESULTS_DISTANCE", 100, 200);
		r.distanceTextMesh = Label(t, "Distance", null, 300, 200);
		r.highDistanceTitleTextMesh = Label(t, "BestDistanceTitle", "RESULTS_BEST_DISTANCE", 100, 140);
		r.highDistanceTextMesh = Label(t, "BestDistance", null, 300, 140);
		r.scoreIconSprite = SkinSprite(t, "ScoreIcon", "score_icon", 0, 60);
		r.scoreTitleTextMesh = Label(t, "ScoreTitle", "RESULTS_SCORE", 100, 60);
		r.scoreTextMesh = Label(t, "Score", null, 300, 60);
		r.highscoreTitleTextMesh = Label(t, "BestScoreTitle", "RESULTS_BEST_SCORE", 100, 0);
		r.highscoreTextMesh = Label(t, "BestScore", null, 300, 0);
		Label(t, "TotalFruitTitle", "RESULTS_TOTAL_FRUIT", 100, -60);
		r.totalApplesTextMesh = Label(t, "TotalFruit", null, 300, -60);
		r.buttonHolder = Obj("ButtonHolder", t, 0, -250).transform;
		Button(r.buttonHolder, "Restart", "Restart_Btn", go, -450, 0, "RESULTS_RESTART");
		Button(r.buttonHolder, "MainMenu", "MainMenu_Btn", go, -150, 0, "RESULTS_MAIN_MENU");
		Button(r.buttonHolder, "EnterScore", "EnterScore_Btn", go, 150, 0, "RESULTS_ENTER_SCORE");
		Button(r.buttonHolder, "Achievements", "Achievements_Btn", go, 450, 0, "RESULTS_ACHIEVEMENTS");
		return r;
	}

	static ContinueGameScreen Continue(Transform parent)
	{
		GameObject go = Obj("ContinueGame", parent);
		ContinueGameScreen c = go.AddComponent<ContinueGameScreen>();
		Transform t = go.transform;
		c.boardSprite = SkinSprite(t, "Board", "blank_board");
		Label(t, "Title", "CONTINUE_TITLE", 0, 200);
		tk2dUIItem fruit = Button(t, "UseFruit", "UseFruit_Button", go, -250, 0);
		c.buyButtonFruitUpSprite = fruit.GetComponentInChildren<tk2dSprite>();
		c.buyButtonFruitDownSprite = Sprite(fruit.transform, "Down", Art.Menu, "button_bg");
		c.buyButtonFruitTextMesh = Label(fruit.transform, "Cost");
		c.fruitCountTextMesh = Label(t, "FruitCount", null, -250, 100);
		tk2dUIItem date = Button(t, "UseDate", "UseDate_Button", go, 250, 0);
		c.buyButtonDateUpSprite = date.GetComponentInChildren<tk2dSprite>();
		c.buyButtonDateDownSprite = Sprite(date.transform, "Down", Art.Menu, "button_bg");
		c.buyButtonDateTextMesh = Label(date.transform, "Cost");
		c.dateCountTextMesh = Label(t, "DateCount", null, 250, 100);
		c.dateIconSprite = SkinSprite(t, "DateIcon", "date_icon", 350, 100);
		c.dateGlowAnimator = Anim(t, "DateGlow", 350, 100);
		Button(t, "No", "No_Button", go, 0, -200, "CONTINUE_NO");
		return c;
	}

	static PauseMenu Pause(Transform parent)
	{
		GameObject go = Obj("PauseMenu", parent);
		PauseMenu p = go.AddComponent<PauseMenu>();
		p.boardSprite = SkinSprite(go.transform, "Board", "options_board");
		Label(go.transform, "Title", "PAUSE_TITLE", 0, 300);
		p.optionsToggles = MenuScene.Toggles(go.transform);
		p.closeButton = Button(go.transform, "Resume", "Resume_Btn", go, 0, 300, "PAUSE_RESUME").gameObject;
		Button(go.transform, "Restart", "Restart_Btn", go, -200, -250, "PAUSE_RESTART");
		Button(go.transform, "BackToMenu", "BackToMenu_Btn", go, 200, -250, "PAUSE_MAIN_MENU");
		return p;
	}

	static RateUsScreen RateUs(Transform parent)
	{
		GameObject go = Obj("RateUs", parent);
		RateUsScreen r = go.AddComponent<RateUsScreen>();
		r.boardSprite = SkinSprite(go.transform, "Board", "blank_board");
		Label(go.transform, "Title", "RATE_US_TITLE", 0, 200);
		Label(go.transform, "Message", "RATE_US_MESSAGE", 0, 100);
		Button(go.transform, "Yes", "Yes_Button", go, -200, -150, "RATE_US_YES");
		Button(go.transform, "No", "No_Button", go, 200, -150, "RATE_US_NO");
		return r;
	}

	static AchievementScreen Achievements(Transform parent)
	{
		GameObject go = Obj("Achievements", parent);
		AchievementScreen a = go.AddComponent<AchievementScreen>();
		a.boardSprite = SkinSprite(go.transform, "Board", "achievements_board");
		Label(go.transform, "Title", "ACHIEVEMENTS_TITLE", 0, 420);
		a.badgePrefab = Prefabs.Badge;
		a.badgeHolder = Obj("BadgeHolder", go.transform).transform;
		a.descriptionTextMesh = Label(go.transform, "Description");
		a.pageNumTextMesh = Label(go.transform, "PageNum", null, 0, -300);
		a.backButton = Button(go.transform, "Back", "Back_Btn", go).transform;
		a.nextButton = Button(go.transform, "Next", "Next_Btn", go).gameObject;
		a.prevButton = Button(go.transform, "Prev", "Prev_Btn", go).gameObject;
		return a;
	}

	static UnlockLevelScreen Unlock(Transform parent)
	{
		GameObject go = Obj("UnlockLevel", parent);
		UnlockLevelScreen u = go.AddComponent<UnlockLevelScreen>();
		u.congratulationTextTransform = Label(go.transform, "Congratulations", "UNLOCK_CONGRATULATIONS", 0, 200).transform;
		u.youveUnlockedTextTransform = Label(go.transform, "YouveUnlocked", "UNLOCK_YOUVE_UNLOCKED", 0, 100).transform;
		u.levelNameTextMesh = Label(go.transform, "LevelName");
		u.levelNameTextTransform = u.levelNameTextMesh.transform;
		return u;
	}
}
