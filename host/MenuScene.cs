// The host's menu scene: the objects, components and links that the menu scripts look up, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class MenuScene
{
	public static void Build()
	{
		// Both cameras sit at the scene root at z -10 with a half-height of 540. Only the main one
		// is tagged, and the carousels take their touches from it.
		Camera mainCamera = Camera("Main Camera", null, 540);
		mainCamera.gameObject.tag = "MainCamera";
		Camera("GUICamera", null, 540);

		MenuManager manager = NewObject("MenuManager", null).AddComponent<MenuManager>();
		// True marks this as the menu scene's MenuManager; GameScene sets false.
		manager.menuSceneMode = true;

		GameObject canvas = NewObject("MenuCanvas", null);
		MainMenu menu = NewObject("MainMenu", canvas.transform).AddComponent<MainMenu>();
		GameObject menuObject = menu.gameObject;
		Transform menuTransform = menuObject.transform;
		manager.mainMenuHolder = menu;

		menu.menuTitleText = SideLabel(menuTransform, "Title", null, 0, 420);
		menu.menuChoiceText = Label(menuTransform, "MenuChoice", null, 0, -200);
		menu.highDistanceText = Label(menuTransform, "HighDistance", null, 0, -260);
		menu.unlockText = Label(menuTransform, "Unlock", null, 0, -310);
		menu.logoRunSprite = Sprite(menuTransform, "Logo", Art.Menu, "RUN LOGO small", 0, 300);
		// The logo icon is a child of the logo at offset (-170, 87), so it moves with the logo.
		menu.arabicLogoIcon = Sprite(menu.logoRunSprite.transform, "LogoIcon", Art.Menu, "logo_icon", -170, 87);

		PageIndicator pages = NewObject("PageIndicator", menuTransform, 0, -380).AddComponent<PageIndicator>();
		pages.pageDotPrefab = Prefabs.PageDot;
		// There are three pages, as many as each carousel has entries.
		pages.numPages = 3;
		menu.pageIndicator = pages;
		menu.purchasingCover = NewObject("PurchasingCover", menuTransform);

		// The up-down behaviour is added to the same object that carries the tk2dUIItem made by
		// Button.
		menu.optionsButton = Button(menuTransform, "Options", "Options_Button", menuObject).gameObject.AddComponent<tk2dUIUpDownButton>();
		menu.youTubeButton = Button(menuTransform, "Videos", "YouTube_Btn", menuObject).gameObject.AddComponent<tk2dUIUpDownButton>();
		menu.navLeftButton = Button(menuTransform, "NavLeft", "NavLeft_Button", menuObject, 0, -100);
		menu.navRightButton = Button(menuTransform, "NavRight", "NavRight_Button", menuObject, 0, -100);
		// GetComponentInChildren finds the Background child. The new names resolve in its
		// collection, Art.Menu, which holds both.
		menu.navLeftButton.GetComponentInChildren<tk2dSprite>().SetSprite("menu_back_button");
		menu.navRightButton.GetComponentInChildren<tk2dSprite>().SetSprite("menu_next_button");
		menu.buttonHolder = NewObject("ButtonHolder", menuTransform, 0, -450).transform;
		// All four text buttons sit at the holder's origin. Their labels have no key, so the menu
		// writes them.
		menu.runButton = ButtonWithText(menu.buttonHolder, "Run", "ChooseLevel_Button", menuObject);
		menu.chooseCharacterButton = ButtonWithText(menu.buttonHolder, "ChooseCharacter", "ChooseCharacter_Button", menuObject);
		menu.comingSoonButton = ButtonWithText(menu.buttonHolder, "ComingSoon", "ComingSoon_Button", menuObject);
		menu.buyButton = ButtonWithText(menu.buttonHolder, "Buy", "Buy_Button", menuObject);

		menu.levelCarousel = Carousel(menuTransform, "LevelCarousel", mainCamera, new[] { "level_candyland", "level_desert", "level_space" });
		menu.levelMenus = new LevelMenu[3];
		for (int i = 0; i < 3; i++)
		{
			// Each entry is a sprite object, so GetComponent<tk2dSprite> returns the entry's own
			// art. The loop bound of 3 must not exceed the number of entries, or the indexing
			// throws.
			LevelMenu levelMenu = menu.levelCarousel.entries[i].gameObject.AddComponent<LevelMenu>();
			levelMenu.backgroundSprite = levelMenu.GetComponent<tk2dSprite>();
			menu.levelMenus[i] = levelMenu;
		}
		menu.characterCarousel = Carousel(menuTransform, "CharacterCarousel", mainCamera, new[] { "character_mellero", "character_obaid", "character_shamma" });
		menu.characterMenus = new CharacterMenu[3];
		for (int i = 0; i < 3; i++)
		{
			CharacterMenu characterMenu = menu.characterCarousel.entries[i].gameObject.AddComponent<CharacterMenu>();
			characterMenu.backgroundSprite = characterMenu.GetComponent<tk2dSprite>();
			menu.characterMenus[i] = characterMenu;
		}
		menu.characterBarBackground = NewObject("CharacterBar", menuTransform, 0, -200);

		GameObject loading = NewObject("LoadingScreen", canvas.transform);
		menu.loadingScreen = Loading(loading);

		GameObject optionsCanvas = NewObject("OptionsCanvas", null);
		OptionsMenu options = NewObject("OptionsMenu", optionsCanvas.transform).AddComponent<OptionsMenu>();
		GameObject optionsObject = options.gameObject;
		// The options menu lives on its own canvas and is given the main menu and both canvases.
		manager.optionsMenuHolder = options;
		options.mainMenu = menu;
		options.titleText = Label(optionsObject.transform, "Title", "OPTIONS_TITLE", 0, 400);
		options.optionsToggles = Toggles(optionsObject.transform);
		options.restorePurchasesButton = Button(optionsObject.transform, "RestorePurchases", "RestorePurchases_Btn", optionsObject, 300, -300).gameObject;
		Button(optionsObject.transform, "ClearData", "ClearData_Btn", optionsObject, -300, -300);
		options.closeButton = Button(optionsObject.transform, "Back", "Back_Btn", optionsObject, 0, 400).gameObject;
		options.langugeToggle = Toggle(optionsObject.transform, "Language", "Language_Btn", optionsObject, 0, 400);
		options.languageButton = options.langugeToggle.gameObject;
		options.regularHUDCanvas = canvas;
		options.level2MenuCanvas = optionsCanvas;
		// A menu built in a right-to-left language starts with the adjustments that the language switch undoes.
		canvas.AddComponent<ArabicAlignment>().makeAllChildAdjustments = true;
		optionsCanvas.AddComponent<ArabicAlignment>().makeAllChildAdjustments = true;
	}

	// A button whose label the menu rewrites (run, buy, coming soon).
	static tk2dUIItem ButtonWithText(Transform parent, string name, string method, GameObject target)
	{
		// The label is added after the background, so the background stays child 0.
		tk2dUIItem item = Button(parent, name, method, target);
		Label(item.transform, "Label");
		return item;
	}

	static LevelCarousel Carousel(Transform parent, string name, Camera touchCamera, string[] sprites)
	{
		// The root carries a solid 1920 by 600 touch box. Every entry starts at the track's origin
		// and is named after its sprite.
		GameObject root = NewObject(name, parent);
		LevelCarousel carousel = root.AddComponent<LevelCarousel>();
		carousel.carouselTrans = NewObject("Track", root.transform).transform;
		carousel.touchAreaCollider = Box(root, Vector3.zero, new Vector3(1920, 600, 10), false);
		carousel.touchCamera = touchCamera;
		carousel.onlyOneEntryVisible = true;
		carousel.entries = new Transform[sprites.Length];
		for (int i = 0; i < sprites.Length; i++)
			carousel.entries[i] = Sprite(carousel.carouselTrans, sprites[i], Art.Menu, sprites[i]).transform;
		return carousel;
	}

	// The row of option toggles, each with its label; OptionsToggles shows the tutorial toggle in options only.
	public static OptionsToggles Toggles(Transform parent)
	{
		// Each toggle messages the OptionsToggles object. Its label is a child placed 100 below
		// it, after its background.
		OptionsToggles toggles = NewObject("Toggles", parent, 0, 0).AddComponent<OptionsToggles>();
		GameObject togglesObject = toggles.gameObject;
		toggles.musicToggleButton = Toggle(togglesObject.transform, "Music", "Music_Toggle", togglesObject);
		toggles.musicText = Label(toggles.musicToggleButton.transform, "Label", "OPTIONS_MUSIC", 0, -100);
		toggles.sfxToggleButton = Toggle(togglesObject.transform, "Sound", "SFX_Toggle", togglesObject);
		toggles.sfxText = Label(toggles.sfxToggleButton.transform, "Label", "OPTIONS_SOUND", 0, -100);
		toggles.vibrationToggleButton = Toggle(togglesObject.transform, "Vibration", "Vibration_Toggle", togglesObject);
		toggles.vibrationText = Label(toggles.vibrationToggleButton.transform, "Label", "OPTIONS_VIBRATE", 0, -100);
		toggles.tutorialToggleButton = Toggle(togglesObject.transform, "Tutorial", "Tutorial_Toggle", togglesObject);
		toggles.tutorialText = Label(toggles.tutorialToggleButton.transform, "Label", "OPTIONS_TUTORIALS", 0, -100);
		return toggles;
	}

	public static LoadingScreen Loading(GameObject root)
	{
		LoadingScreen loading = root.AddComponent<LoadingScreen>();
		loading.loadingTextMesh = Label(root.transform, "LoadingText", null, 0, -300);
		loading.logoSprite = Sprite(root.transform, "Logo", Art.Menu, "loading_logo");
		loading.arabicLogoIcon = Sprite(loading.logoSprite.transform, "LogoIcon", Art.Menu, "logo_icon");
		// The object is deactivated last, after every part has been added. The screen therefore
		// starts hidden in both scenes until something activates it.
		root.SetActive(false);
		return loading;
	}
}
