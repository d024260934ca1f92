// The host's menu scene: the objects, components and links that the menu scripts look up, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class MenuScene
{
	public static void Build()
	{
		Camera main = Camera("Main Camera", null, 540);
		main.gameObject.tag = "MainCamera";
		Camera("GUICamera", null, 540);

		MenuManager manager = Obj("MenuManager", null).AddComponent<MenuManager>();
		manager.menuSceneMode = true;

		GameObject canvas = Obj("MenuCanvas", null);
		MainMenu menu = Obj("MainMenu", canvas.transform).AddComponent<MainMenu>();
		GameObject m = menu.gameObject;
		Transform t = m.transform;
		manager.mainMenuHolder = menu;

		menu.menuTitleText = SideLabel(t, "Title", null, 0, 420);
		menu.menuChoiceText = Label(t, "MenuChoice", null, 0, -200);
		menu.highDistanceText = Label(t, "HighDistance", null, 0, -260);
		menu.unlockText = Label(t, "Unlock", null, 0, -310);
		menu.logoRunSprite = Sprite(t, "Logo", Art.Menu, "RUN LOGO small", 0, 300);
		menu.arabicLogoIcon = Sprite(menu.logoRunSprite.transform, "LogoIcon", Art.Menu, "logo_icon", -170, 87);

		PageIndicator pages = Obj("PageIndicator", t, 0, -380).AddComponent<PageIndicator>();
		pages.pageDotPrefab = Prefabs.PageDot;
		pages.numPages = 3;
		menu.pageIndicator = pages;
		menu.purchasingCover = Obj("PurchasingCover", t);

		menu.optionsButton = Button(t, "Options", "Options_Button", m).gameObject.AddComponent<tk2dUIUpDownButton>();
		menu.youTubeButton = Button(t, "Videos", "YouTube_Btn", m).gameObject.AddComponent<tk2dUIUpDownButton>();
		menu.navLeftButton = Button(t, "NavLeft", "NavLeft_Button", m, 0, -100);
		menu.navRightButton = Button(t, "NavRight", "NavRight_Button", m, 0, -100);
		menu.navLeftButton.GetComponentInChildren<tk2dSprite>().SetSprite("menu_back_button");
		menu.navRightButton.GetComponentInChildren<tk2dSprite>().SetSprite("menu_next_button");
		menu.buttonHolder = Obj("ButtonHolder", t, 0, -450).transform;
		menu.runButton = ButtonWithText(menu.buttonHolder, "Run", "ChooseLevel_Button", m);
		menu.chooseCharacterButton = ButtonWithText(menu.buttonHolder, "ChooseCharacter", "ChooseCharacter_Button", m);
		menu.comingSoonButton = ButtonWithText(menu.buttonHolder, "ComingSoon", "ComingSoon_Button", m);
		menu.buyButton = ButtonWithText(menu.buttonHolder, "Buy", "Buy_Button", m);

		menu.levelCarousel = Carousel(t, "LevelCarousel", main, new[] { "level_candyland", "level_desert", "level_space" });
		menu.levelMenus = new LevelMenu[3];
		for (int i = 0; i < 3; i++)
		{
			LevelMenu lm = menu.levelCarousel.entries[i].gameObject.AddComponent<LevelMenu>();
			lm.backgroundSprite = lm.GetComponent<tk2dSprite>();
			menu.levelMenus[i] = lm;
		}
		menu.characterCarousel = Carousel(t, "CharacterCarousel", main, new[] { "character_mellero", "character_obaid", "character_shamma" });
		menu.characterMenus = new CharacterMenu[3];
		for (int i = 0; i < 3; i++)
		{
			CharacterMenu cm = menu.characterCarousel.entries[i].gameObject.AddComponent<CharacterMenu>();
			cm.backgroundSprite = cm.GetComponent<tk2dSprite>();
			menu.characterMenus[i] = cm;
		}
		menu.characterBarBackground = Obj("CharacterBar", t, 0, -200);

		GameObject loading = Obj("LoadingScreen", canvas.transform);
		menu.loadingScreen = Loading(loading);

		GameObject optionsCanvas = Obj("OptionsCanvas", null);
		OptionsMenu options = Obj("OptionsMenu", optionsCanvas.transform).AddComponent<OptionsMenu>();
		GameObject o = options.gameObject;
		manager.optionsMenuHolder = options;
		options.mainMenu = menu;
		options.titleText = Label(o.transform, "Title", "OPTIONS_TITLE", 0, 400);
		options.optionsToggles = Toggles(o.transform);
		options.restorePurchasesButton = Button(o.transform, "RestorePurchases", "RestorePurchases_Btn", o, 300, -300).gameObject;
		Button(o.transform, "ClearData", "ClearData_Btn", o, -300, -300);
		options.closeButton = Button(o.transform, "Back", "Back_Btn", o, 0, 400).gameObject;
		options.langugeToggle = Toggle(o.transform, "Language", "Language_Btn", o, 0, 400);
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
		tk2dUIItem item = Button(parent, name, method, target);
		Label(item.transform, "Label");
		return item;
	}

	static LevelCarousel Carousel(Transform parent, string name, Camera cam, string[] sprites)
	{
		GameObject go = Obj(name, parent);
		LevelCarousel carousel = go.AddComponent<LevelCarousel>();
		carousel.carouselTrans = Obj("Track", go.transform).transform;
		carousel.touchAreaCollider = Box(go, Vector3.zero, new Vector3(1920, 600, 10), false);
		carousel.touchCamera = cam;
		carousel.onlyOneEntryVisible = true;
		carousel.entries = new Transform[sprites.Length];
		for (int i = 0; i < sprites.Length; i++)
			carousel.entries[i] = Sprite(carousel.carouselTrans, sprites[i], Art.Menu, sprites[i]).transform;
		return carousel;
	}

	// The row of option toggles, each with its label; OptionsToggles shows the tutorial toggle in options only.
	public static OptionsToggles Toggles(Transform parent)
	{
		OptionsToggles toggles = Obj("Toggles", parent, 0, 0).AddComponent<OptionsToggles>();
		GameObject g = toggles.gameObject;
		toggles.musicToggleButton = Toggle(g.transform, "Music", "Music_Toggle", g);
		toggles.musicText = Label(toggles.musicToggleButton.transform, "Label", "OPTIONS_MUSIC", 0, -100);
		toggles.sfxToggleButton = Toggle(g.transform, "Sound", "SFX_Toggle", g);
		toggles.sfxText = Label(toggles.sfxToggleButton.transform, "Label", "OPTIONS_SOUND", 0, -100);
		toggles.vibrationToggleButton = Toggle(g.transform, "Vibration", "Vibration_Toggle", g);
		toggles.vibrationText = Label(toggles.vibrationToggleButton.transform, "Label", "OPTIONS_VIBRATE", 0, -100);
		toggles.tutorialToggleButton = Toggle(g.transform, "Tutorial", "Tutorial_Toggle", g);
		toggles.tutorialText = Label(toggles.tutorialToggleButton.transform, "Label", "OPTIONS_TUTORIALS", 0, -100);
		return toggles;
	}

	public static LoadingScreen Loading(GameObject go)
	{
		LoadingScreen loading = go.AddComponent<LoadingScreen>();
		loading.loadingTextMesh = Label(go.transform, "LoadingText", null, 0, -300);
		loading.logoSprite = Sprite(go.transform, "Logo", Art.Menu, "loading_logo");
		loading.arabicLogoIcon = Sprite(loading.logoSprite.transform, "LogoIcon", Art.Menu, "logo_icon");
		go.SetActive(false);
		return loading;
	}
}
