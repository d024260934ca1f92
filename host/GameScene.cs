// The host's game scene: the objects, components and links that the game scripts look up, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameScene
{
	public static void Build()
	{
		// The manager is made first so that every part built below can be linked into it. Scene
		// roots get a null parent and stay at the scene root.
		GameManager gameManager = NewObject("GameManager", null).AddComponent<GameManager>();
		gameManager.applePickupPrefab = Prefabs.AppleEffect;
		gameManager.megaDatePickupPrefab = Prefabs.DateEffect;

		// Camera rig: x follows the player, y follows part of the player's height, zoom moves the height, shake on top.
		GameObject mover = NewObject("CameraMover", null);
		gameManager.gameCameraMover = mover.AddComponent<GameCameraMover>();
		// Each rig level is a child of the one before: mover, YTracker, HeightMove, Shake, then
		// the camera. The offsets each component applies to its own transform therefore add up on
		// the camera.
		GameObject tracker = NewObject("YTracker", mover.transform);
		gameManager.melleroYTracker = tracker.AddComponent<MelleroYTracker>();
		GameObject height = NewObject("HeightMove", tracker.transform);
		GameObject shake = NewObject("Shake", height.transform);
		gameManager.screenShake = shake.AddComponent<Screenshake>();
		// The camera sits at z -10 under Shake. Its half-height of 380 gives a view 760 units
		// tall.
		Camera mainCamera = Camera("Main Camera", shake.transform, 380);
		mainCamera.gameObject.tag = "MainCamera";
		gameManager.cameraZoom = mainCamera.gameObject.AddComponent<OrthoZoom>();
		gameManager.cameraZoom.speed = 200;
		gameManager.cameraZoom.heightMoveTransform = height.transform;

		// The monster is a child of the mover rather than of YTracker, so it follows the rig's x
		// but none of the y tracking. It starts 700 left of the mover and 150 below it.
		GameObject monster = NewObject("Monster", mover.transform, -700, -150);
		gameManager.monsterMover = monster.AddComponent<MonsterMover>();
		gameManager.monsterMover.spriteRenderer = monster.AddComponent<SpriteRenderer>();
		gameManager.monsterMover.spriteRenderer.sprite = new Sprite("monster", new Vector2(700, 600));
		gameManager.monsterMover.monsterAnimator = monster.AddComponent<Animator>();
		// The start-sequence speeds (500 and 800) are higher than the running ones (300 and 600).
		// In both pairs, retreat is faster than appear.
		gameManager.monsterMover.appearSpeed = 300;
		gameManager.monsterMover.retreatSpeed = 600;
		gameManager.monsterMover.startSeqAppearSpeed = 500;
		gameManager.monsterMover.startSeqRetreatSpeed = 800;

		NewObject("StaticEnvironment", mover.transform).AddComponent<StaticEnvironment>();
		// The backgrounds hang on the mover at z 400, behind the playfield at z 0. Parallax runs
		// from 0.05 for clouds to 0.4 for hills. Only the back mountains and the clouds are built
		// with canFlip false.
		Layer(mover.transform, BackroundType.BackMountains, 0.1f, false);
		Layer(mover.transform, BackroundType.FrontMountains, 0.2f, true);
		Layer(mover.transform, BackroundType.Hills, 0.4f, true);
		Layer(mover.transform, BackroundType.Clouds, 0.05f, false);

		// The player is built at the scene root, outside the camera rig. GameControls is handed
		// the same PlayerMover as the manager.
		gameManager.playerMover = Player();
		NewObject("GameControls", null).AddComponent<GameControls>().playerMover = gameManager.playerMover;
		gameManager.platformGenerator = Generator();

		MenuManager manager = NewObject("MenuManager", null).AddComponent<MenuManager>();
		// False marks this as the game scene's MenuManager; MenuScene builds its own with true.
		manager.menuSceneMode = false;

		// The GUI sits far above the world, seen by its own camera.
		GameObject gui = NewObject("GUI", null, 0, 10000);
		// The changer sits on the GUI root, above every tagged skin sprite that the HUD and the
		// screens add.
		gui.AddComponent<GUISkinSpriteChanger>();
		// The GUI camera sits at z -10 under the GUI root. With a half-height of 540 it covers y
		// 9460 to 10540, far from the world camera near the player.
		Camera("GUICamera", gui.transform, 540);
		// The HUD component goes on the GUI object itself. Each screen after it gets its own root
		// object as a child of the GUI.
		gameManager.gameHUD = Hud(gui, gameManager);
		manager.resultsScreenHolder = Results(gui.transform);
		manager.continueGameScreenHolder = Continue(gui.transform);
		manager.pauseMenuHolder = Pause(gui.transform);
		manager.rateUsScreenHolder = RateUs(gui.transform);
		manager.achievementScreenHolder = Achievements(gui.transform);
		manager.unlockLevelScreenHolder = Unlock(gui.transform);
		// MenuScene.Loading deactivates the object it is given, so the loading screen starts
		// hidden here too.
		gameManager.loadingScreen = MenuScene.Loading(NewObject("LoadingScreen", gui.transform));
	}

	static void Layer(Transform parent, BackroundType type, float parallax, bool canFlip)
	{
		// The object is named after the enum value, and z 400 puts every layer at the same depth.
		// Holder is an empty child handed to the background.
		GameObject root = NewObject(type.ToString(), parent, 0, 0, 400);
		VariedSpriteBackground background = root.AddComponent<VariedSpriteBackground>();
		background.backgroundType = type;
		background.parallaxSpeed = parallax;
		background.canFlip = canFlip;
		background.holder = NewObject("Holder", root.transform).transform;
	}

	// The player's feet are at its transform; the ground's top is at y -280.
	static PlayerMover Player()
	{
		// The tag and layer go on the root. The bubble and pickup children copy root.layer, so all
		// three share the Player layer.
		GameObject root = NewObject("Player", null);
		root.tag = "Player";
		root.layer = LayerMask.NameToLayer("Player");
		// This gives a 200-high capsule of radius 50, spanning local y 0 to 200.
		Controller(root, 200, 50);
		root.AddComponent<PlayerCollider>();
		PlayerMover mover = root.AddComponent<PlayerMover>();
		// One jump lands on a level-2 floater (500 above the ground's top), a double jump on a level-3 one (700).
		mover.jumpSpeed = 2600;
		// Under a constant pull of 5800, a jump at 2600 peaks 2600² / (2 · 5800) ≈ 583 above
		// takeoff. minVSpeed is the negative of jumpSpeed.
		mover.gravity = 5800;
		mover.glideSpeed = 150;
		mover.minVSpeed = -2600;

		GameObject bubble = NewObject("Bubble", root.transform);
		bubble.tag = "Bubble";
		bubble.layer = root.layer;
		mover.bubbleAnimator = bubble.AddComponent<Animator>();
		// The bubble's trigger box is centred at y 100, like the body, and spans y -50 to 250 and
		// x -150 to 150, so it reaches past the body on every side.
		Box(bubble, new Vector3(0, 100, 0), new Vector3(300, 300, 50), true);
		bubble.AddComponent<PickupCollider>();
		mover.magnetAnimator = NewAnimator(root.transform, "Magnet");
		mover.smackDownFlash = NewAnimator(root.transform, "SmackDownFlash");
		// The countdown sits 300 above the feet, which is 100 above the top of the 200-high body.
		// It starts on powerup-count-5.
		mover.powerUpCountdown = Sprite(root.transform, "PowerUpCountdown", Art.Menu, "powerup-count-5", 0, 300);
		GameObject pickup = NewObject("PickupCollider", root.transform);
		pickup.layer = root.layer;
		// This trigger box is 150 by 200 and centred at y 100, so it covers exactly the body's
		// height from 0 to 200. It is the box handed to the mover.
		mover.pickUpCollider = Box(pickup, new Vector3(0, 100, 0), new Vector3(150, 200, 50), true);
		pickup.AddComponent<PickupCollider>();
		return mover;
	}

	static PlatformGenerator Generator()
	{
		GameObject root = NewObject("PlatformGenerator", null);
		PlatformGenerator generator = root.AddComponent<PlatformGenerator>();
		generator.platformPrefab = Prefabs.Platform;
		generator.applePrefab = Prefabs.Apple;
		generator.bubblePickupPrefab = Prefabs.BubblePickup;
		generator.magnetPickupPrefab = Prefabs.MagnetPickup;
		generator.multiplierPickupPrefab = Prefabs.MultiplierPickup;
		generator.megaDatePickupPrefab = Prefabs.DatePickup;
		// The ground is one block high, so a running player meets the trigger under a level-2 floater (Platform.Setup).
		generator.maxBlocksHeight = 1;
		// The holder sits 480 below the generator, whose root stays at the origin. Platform-local
		// y 0 is therefore world y -480.
		generator.platformHolder = NewObject("PlatformHolder", root.transform, 0, -480).transform;

		// The first platform is laid in the scene under the run-in; the generator carries on from its end.
		GameObject first = NewObject("FirstPlatform", generator.platformHolder, -2400, 0);
		generator.firstPlatform = first.AddComponent<Platform>();
		generator.firstPlatform.myWidth = 4400;
		Transform tiles = NewObject("FrontSpriteHolder", first.transform).transform;
		// There are 22 tiles, each 200 wide, centred at x 100 to 4300. Together they cover local x
		// 0 to 4400, matching myWidth. With the platform at x -2400, that is world x -2400 to
		// 2000.
		for (int i = 0; i < 22; i++)
			Sprite(tiles, "FrontSprite" + i, Art.Blocks("Candyland"), "middleblock_1", 100 + i * 200, 100);
		// The ground is scaled to the platform's size and given a unit box, so its collider spans
		// local x 0 to 4400 and y 0 to 200. With the holder at -480, the collider's top lands at
		// world y -280, where the player's feet run.
		GameObject ground = NewObject("NormalCube", first.transform, 2200, 100);
		ground.transform.localScale = new Vector3(4400, 200, 50);
		generator.firstPlatform.normalCubeCollider = Box(ground, Vector3.zero, Vector3.one, false);

		// The best-distance board is one object carrying the sprite, a HighDistanceMarker, a unit
		// trigger box and two labels. The title is translated; YourBest stays empty until written.
		tk2dSprite marker = Sprite(root.transform, "HighDistanceMarker", Art.Gui("Candyland"), "distance_board");
		marker.gameObject.tag = "HighDistanceMarker";
		HighDistanceMarker highDistanceMarker = marker.gameObject.AddComponent<HighDistanceMarker>();
		highDistanceMarker.boardSprite = marker;
		highDistanceMarker.boxCollider = Box(marker.gameObject, Vector3.zero, Vector3.one, true);
		highDistanceMarker.titleTextMesh = Label(marker.transform, "Title", "GAME_MARKER_YOUR_BEST");
		highDistanceMarker.yourBestTextMesh = Label(marker.transform, "YourBest");
		generator.highDistanceMarker = highDistanceMarker;
		return generator;
	}

	static GameHUD Hud(GameObject gui, GameManager gameManager)
	{
		// The four HUD groups sit in a row at y 480 (x -800, -100, 300 and 800). Each group is a
		// holder with its own Animator.
		GameHUD hud = gui.AddComponent<GameHUD>();
		Transform guiTransform = gui.transform;

		GameObject distance = NewObject("DistanceHUD", guiTransform, -800, 480);
		hud.distanceHUDHolder = distance.transform;
		hud.distanceHUDAnimator = distance.AddComponent<Animator>();
		SkinSprite(distance.transform, "DistanceIcon", "distance_icon");
		// Text labels start 60 to the right of their icons and are left-anchored, so the text
		// grows away from the icon.
		hud.distanceTextMesh = SideLabel(distance.transform, "Distance", null, 60, 0);
		hud.timerTextMesh = SideLabel(distance.transform, "Timer", null, 60, -50);

		GameObject power = NewObject("PowerHUD", guiTransform, -100, 480);
		hud.powerHUDHolder = power.transform;
		hud.powerHUDAnimator = power.AddComponent<Animator>();
		hud.powerMeterBars = new GameObject[5];
		// Five bars are placed 50 apart from x 0 to 200, and the x2 icon follows at 300.
		for (int i = 0; i < 5; i++)
			hud.powerMeterBars[i] = SkinSprite(power.transform, "PowerBar" + i, "power_bar", i * 50).gameObject;
		hud.x2Indicator = SkinSprite(power.transform, "X2", "x2_icon", 300);

		GameObject fruit = NewObject("FruitHUD", guiTransform, 300, 480);
		hud.fruitHUDHolder = fruit.transform;
		hud.fruitHUDAnimator = fruit.AddComponent<Animator>();
		hud.applesFlyerTarget = SkinSprite(fruit.transform, "FruitIcon", "fruit_icon").transform;
		hud.applesCountTextMesh = SideLabel(fruit.transform, "Fruit", null, 60, 0);
		// The date icon and its count repeat the fruit pair 200 further right.
		hud.datesFlyerTarget = SkinSprite(fruit.transform, "DateIcon", "date_icon", 200).transform;
		hud.datesCountTextMesh = SideLabel(fruit.transform, "Dates", null, 260, 0);

		GameObject pause = NewObject("PauseHUD", guiTransform, 800, 480);
		hud.pauseHUDHolder = pause.transform;
		hud.pauseHUDAnimator = pause.AddComponent<Animator>();
		// The pause message goes to the GUI root, which carries the GameHUD.
		Button(pause.transform, "Pause", "Pause_Button", gui);

		// Index i of introTextImages holds the i-th countdown image, with 3 first and "go" last.
		string[] intro = { "intro_3", "intro_2", "intro_1", "intro_go" };
		hud.introTextImages = new GameObject[intro.Length];
		for (int i = 0; i < intro.Length; i++)
			hud.introTextImages[i] = Sprite(guiTransform, "Intro" + i, Art.Menu, intro[i]).gameObject;
		hud.gameOverTextMesh = Label(guiTransform, "GameOver", "GAME_OVER", 0, 200);

		GameObject tap = NewObject("TapHolder", guiTransform);
		hud.tapHolder = tap;
		hud.tapBoardSprite = SkinSprite(tap.transform, "TapBoard", "blank_board");
		hud.tapTextMesh = Label(tap.transform, "Tap", "GAME_TAP", 22, 100).transform;
		hud.tapX3TextMesh = Label(tap.transform, "TapX3", "GAME_TAP_X3", 183, 100).transform;
		hud.tapSprites = new tk2dSprite[3];
		// Three tap icons sit 100 apart, from x -100 to 100, below the two tap labels.
		for (int i = 0; i < 3; i++)
			hud.tapSprites[i] = Sprite(tap.transform, "TapSprite" + i, Art.Menu, "tap_icon", -100 + i * 100, -50);

		GameObject notice = NewObject("AchievementNotice", guiTransform, 0, 300);
		hud.achievementAnimator = notice.AddComponent<Animator>();
		hud.achievementUnlockedTextMesh = Label(notice.transform, "AchievementText");

		hud.tutorialPopup = Popup(guiTransform, "TutorialPopup", true);
		hud.tutorialPopupInGame = Popup(guiTransform, "TutorialPopupInGame", false);

		GameObject debugInfo = NewObject("DebugInfo", guiTransform);
		hud.debugInfoHolder = debugInfo.transform;
		hud.debugGameState = NewObject("DebugGameState", debugInfo.transform).AddComponent<tk2dTextMesh>();
		hud.debugPlayerAction = NewObject("DebugPlayerAction", debugInfo.transform).AddComponent<tk2dTextMesh>();
		hud.debugGameSpeed = NewObject("DebugGameSpeed", debugInfo.transform).AddComponent<tk2dTextMesh>();
		GameObject debugButtons = NewObject("DebugButtons", guiTransform);
		hud.debugButtonsHolder = debugButtons.transform;
		// The debug buttons send their cheat messages to the manager's object, not to the HUD.
		hud.debugGameOverButton = Button(debugButtons.transform, "DebugGameOver", "Cheat_GameOver", gameManager.gameObject).gameObject;
		hud.debugPowerButton = Button(debugButtons.transform, "DebugPower", "Cheat_Power", gameManager.gameObject).gameObject;
		hud.debugCandyShowerButton = Button(debugButtons.transform, "DebugSpeedBoost", "Cheat_Speedboost", gameManager.gameObject).gameObject;
		hud.debugFPS = NewObject("DebugFPS", guiTransform);
		return hud;
	}

	static TutorialPopup Popup(Transform parent, string name, bool pauser)
	{
		// Both tutorial popups share this layout at y 100, with three count icons from x -100 to
		// 100. Only the pausing popup gets a Close button, which messages the popup's own object.
		GameObject root = NewObject(name, parent, 0, 100);
		TutorialPopup popup = root.AddComponent<TutorialPopup>();
		popup.boardSprite = SkinSprite(root.transform, "Board", "blank_board");
		popup.instuctionsTextMesh = Label(root.transform, "Instructions", null, 0, 30);
		popup.countHolder = NewObject("CountHolder", root.transform, 0, -60);
		popup.countSprites = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
			popup.countSprites[i] = Sprite(popup.countHolder.transform, "Count" + i, Art.Menu, "tap_icon", -100 + i * 100);
		if (pauser)
			Button(root.transform, "Close", "TutorialClose_Button", root, 0, -150, "TUTORIAL_CLOSE");
		return popup;
	}

	static ResultsMenu Results(Transform parent)
	{
		// Rows sit at y 200, 140, 60, 0 and -60, with titles at x 100 and values at x 300. Icons
		// at x 0 appear only on the distance and score rows. The total-fruit title is not stored
		// on the menu.
		GameObject root = NewObject("ResultsMenu", parent);
		ResultsMenu results = root.AddComponent<ResultsMenu>();
		Transform rootTransform = root.transform;
		results.boardSprite = SkinSprite(rootTransform, "Board", "results_board");
		results.distanceIconSprite = SkinSprite(rootTransform, "DistanceIcon", "distance_icon", 0, 200);
		results.distanceTitleTextMesh = Label(rootTransform, "DistanceTitle", "RESULTS_DISTANCE", 100, 200);
		results.distanceTextMesh = Label(rootTransform, "Distance", null, 300, 200);
		results.highDistanceTitleTextMesh = Label(rootTransform, "BestDistanceTitle", "RESULTS_BEST_DISTANCE", 100, 140);
		results.highDistanceTextMesh = Label(rootTransform, "BestDistance", null, 300, 140);
		results.scoreIconSprite = SkinSprite(rootTransform, "ScoreIcon", "score_icon", 0, 60);
		results.scoreTitleTextMesh = Label(rootTransform, "ScoreTitle", "RESULTS_SCORE", 100, 60);
		results.scoreTextMesh = Label(rootTransform, "Score", null, 300, 60);
		results.highscoreTitleTextMesh = Label(rootTransform, "BestScoreTitle", "RESULTS_BEST_SCORE", 100, 0);
		results.highscoreTextMesh = Label(rootTransform, "BestScore", null, 300, 0);
		Label(rootTransform, "TotalFruitTitle", "RESULTS_TOTAL_FRUIT", 100, -60);
		results.totalApplesTextMesh = Label(rootTransform, "TotalFruit", null, 300, -60);
		results.buttonHolder = NewObject("ButtonHolder", rootTransform, 0, -250).transform;
		// Four buttons sit 300 apart, from x -450 to 450, and all message the ResultsMenu's own
		// object.
		Button(results.buttonHolder, "Restart", "Restart_Btn", root, -450, 0, "RESULTS_RESTART");
		Button(results.buttonHolder, "MainMenu", "MainMenu_Btn", root, -150, 0, "RESULTS_MAIN_MENU");
		Button(results.buttonHolder, "EnterScore", "EnterScore_Btn", root, 150, 0, "RESULTS_ENTER_SCORE");
		Button(results.buttonHolder, "Achievements", "Achievements_Btn", root, 450, 0, "RESULTS_ACHIEVEMENTS");
		return results;
	}

	static ContinueGameScreen Continue(Transform parent)
	{
		GameObject root = NewObject("ContinueGame", parent);
		ContinueGameScreen continueScreen = root.AddComponent<ContinueGameScreen>();
		Transform rootTransform = root.transform;
		continueScreen.boardSprite = SkinSprite(rootTransform, "Board", "blank_board");
		Label(rootTransform, "Title", "CONTINUE_TITLE", 0, 200);
		tk2dUIItem fruit = Button(rootTransform, "UseFruit", "UseFruit_Button", root, -250, 0);
		// GetComponentInChildren finds the button's Background (child 0) and uses it as the up
		// sprite. The Down sprite added next is a second sprite with the same art.
		continueScreen.buyButtonFruitUpSprite = fruit.GetComponentInChildren<tk2dSprite>();
		continueScreen.buyButtonFruitDownSprite = Sprite(fruit.transform, "Down", Art.Menu, "button_bg");
		continueScreen.buyButtonFruitTextMesh = Label(fruit.transform, "Cost");
		// The fruit and date columns mirror each other at x -250 and 250. The date icon and its
		// glow share one spot at (350, 100).
		continueScreen.fruitCountTextMesh = Label(rootTransform, "FruitCount", null, -250, 100);
		tk2dUIItem date = Button(rootTransform, "UseDate", "UseDate_Button", root, 250, 0);
		continueScreen.buyButtonDateUpSprite = date.GetComponentInChildren<tk2dSprite>();
		continueScreen.buyButtonDateDownSprite = Sprite(date.transform, "Down", Art.Menu, "button_bg");
		continueScreen.buyButtonDateTextMesh = Label(date.transform, "Cost");
		continueScreen.dateCountTextMesh = Label(rootTransform, "DateCount", null, 250, 100);
		continueScreen.dateIconSprite = SkinSprite(rootTransform, "DateIcon", "date_icon", 350, 100);
		continueScreen.dateGlowAnimator = NewAnimator(rootTransform, "DateGlow", 350, 100);
		Button(rootTransform, "No", "No_Button", root, 0, -200, "CONTINUE_NO");
		return continueScreen;
	}

	static PauseMenu Pause(Transform parent)
	{
		GameObject root = NewObject("PauseMenu", parent);
		PauseMenu pauseMenu = root.AddComponent<PauseMenu>();
		pauseMenu.boardSprite = SkinSprite(root.transform, "Board", "options_board");
		Label(root.transform, "Title", "PAUSE_TITLE", 0, 300);
		// The toggles come from the same builder that the options menu uses.
		pauseMenu.optionsToggles = MenuScene.Toggles(root.transform);
		pauseMenu.closeButton = Button(root.transform, "Resume", "Resume_Btn", root, 0, 300, "PAUSE_RESUME").gameObject;
		Button(root.transform, "Restart", "Restart_Btn", root, -200, -250, "PAUSE_RESTART");
		Button(root.transform, "BackToMenu", "BackToMenu_Btn", root, 200, -250, "PAUSE_MAIN_MENU");
		return pauseMenu;
	}

	static RateUsScreen RateUs(Transform parent)
	{
		GameObject root = NewObject("RateUs", parent);
		RateUsScreen rateUs = root.AddComponent<RateUsScreen>();
		rateUs.boardSprite = SkinSprite(root.transform, "Board", "blank_board");
		Label(root.transform, "Title", "RATE_US_TITLE", 0, 200);
		Label(root.transform, "Message", "RATE_US_MESSAGE", 0, 100);
		Button(root.transform, "Yes", "Yes_Button", root, -200, -150, "RATE_US_YES");
		Button(root.transform, "No", "No_Button", root, 200, -150, "RATE_US_NO");
		return rateUs;
	}

	static AchievementScreen Achievements(Transform parent)
	{
		GameObject root = NewObject("Achievements", parent);
		AchievementScreen achievements = root.AddComponent<AchievementScreen>();
		achievements.boardSprite = SkinSprite(root.transform, "Board", "achievements_board");
		Label(root.transform, "Title", "ACHIEVEMENTS_TITLE", 0, 420);
		achievements.badgePrefab = Prefabs.Badge;
		achievements.badgeHolder = NewObject("BadgeHolder", root.transform).transform;
		achievements.descriptionTextMesh = Label(root.transform, "Description");
		achievements.pageNumTextMesh = Label(root.transform, "PageNum", null, 0, -300);
		achievements.backButton = Button(root.transform, "Back", "Back_Btn", root).transform;
		achievements.nextButton = Button(root.transform, "Next", "Next_Btn", root).gameObject;
		achievements.prevButton = Button(root.transform, "Prev", "Prev_Btn", root).gameObject;
		return achievements;
	}

	static UnlockLevelScreen Unlock(Transform parent)
	{
		GameObject root = NewObject("UnlockLevel", parent);
		UnlockLevelScreen unlock = root.AddComponent<UnlockLevelScreen>();
		// The level name's transform is stored twice, once through its text and once as a
		// transform. This screen has no board sprite.
		unlock.congratulationTextTransform = Label(root.transform, "Congratulations", "UNLOCK_CONGRATULATIONS", 0, 200).transform;
		unlock.youveUnlockedTextTransform = Label(root.transform, "YouveUnlocked", "UNLOCK_YOUVE_UNLOCKED", 0, 100).transform;
		unlock.levelNameTextMesh = Label(root.transform, "LevelName");
		unlock.levelNameTextTransform = unlock.levelNameTextMesh.transform;
		return unlock;
	}
}
