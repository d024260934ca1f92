/*
 * Runs the main menu, where a character carousel and a level carousel share one set of title,
 * choice, unlock and action-button widgets. menuType decides which carousel is shown and which
 * meta those widgets describe. Carousel index events swap the current level or character meta and
 * redraw the buttons for its state. Buy goes through TryUnlockItem either to the store or, under
 * GameBalancing shortcuts, straight to the success handler. Store and alert events are wired in
 * OnEnable and removed in OnDisable, and their handlers hide the purchase cover and activity view,
 * unlock items and refresh the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class MainMenu : MonoBehaviour {

    /// <summary>
    /// Selects which carousel is active, and with it which meta the shared widgets, Buy and the
    /// page indicator use.
    /// </summary>
    private enum MenuType {
        LevelSelect,
        CharacterSelect
    };

    /// <summary>
    /// Set in Awake to the instance that woke most recently; other scripts reach the menu through
    /// it.
    /// </summary>
    public static MainMenu Instance;

    public LoadingScreen loadingScreen;
    public PageIndicator pageIndicator;
    public GameObject purchasingCover;
    public tk2dSprite logoRunSprite;
    public tk2dSprite arabicLogoIcon;

    public tk2dUIUpDownButton optionsButton;
    public tk2dUIUpDownButton youTubeButton;

    public tk2dUIItem navLeftButton;
    public tk2dUIItem navRightButton;

    public Transform buttonHolder;
    public tk2dUIItem runButton;
    public tk2dUIItem chooseCharacterButton;
    public tk2dUIItem comingSoonButton;
    public tk2dUIItem buyButton;

    public Text menuTitleText;
    public Text highDistanceText;
    public Text menuChoiceText;
    public Text unlockText;

    public LevelCarousel levelCarousel;
    public LevelMenu[] levelMenus;
    public LevelCarousel characterCarousel;
    public CharacterMenu[] characterMenus;
    public GameObject characterBarBackground;

    /// <summary>
    /// Both metas are kept while the other carousel is shown, so PlayLevel can combine the chosen
    /// character with the chosen level.
    /// </summary>
    private LevelMeta currentLevelMeta;
    private CharacterMeta currentCharacterMeta;

    private bool purchasing;

    private MenuType menuType;

    /// <summary>
    /// Last index received from either carousel; UpdateLanguage replays it to rebuild the texts.
    /// </summary>
    private int lastMenuIndex;

	/// <summary>
	/// Subscribes to static events, and OnDisable removes each one so that a disabled menu is no
	/// longer called.
	/// </summary>
	void OnEnable () {
		IAPCrossPlatform.productRequestSucceededEvent += ProductRequestSucceeded;
		IAPCrossPlatform.productRequestFailedEvent += ProductRequestFailed;
        IAPCrossPlatform.purchaseSucceededEvent += PurchaseSucceededWithProductID;
        IAPCrossPlatform.purchaseFailedEvent += PurchaseFailed;
        IAPCrossPlatform.purchaseCancelledEvent += PurchaseCancelled;
        IAPCrossPlatform.purchaseFoundEvent += PurchaseFoundWithProductID;
        IAPCrossPlatform.restorePurchasesSucceededEvent += RestorePurchasesSucceededEvent;
        IAPCrossPlatform.restorePurchasesFailedEvent += RestorePurchasesFailedEvent;
        AlertViewCrossPlatform.alertButtonClickedEvent += AlertButtonClickedEvent;

        LevelCarousel.carouselIndexChangedEvent += CarouselIndexChangedEvent;
	}

	void OnDisable () {
        IAPCrossPlatform.productRequestSucceededEvent -= ProductRequestSucceeded;
        IAPCrossPlatform.productRequestFailedEvent -= ProductRequestFailed;
        IAPCrossPlatform.purchaseSucceededEvent -= PurchaseSucceededWithProductID;
        IAPCrossPlatform.purchaseFailedEvent -= PurchaseFailed;
        IAPCrossPlatform.purchaseCancelledEvent -= PurchaseCancelled;
        IAPCrossPlatform.purchaseFoundEvent -= PurchaseFoundWithProductID;
        IAPCrossPlatform.restorePurchasesSucceededEvent -= RestorePurchasesSucceededEvent;
        IAPCrossPlatform.restorePurchasesFailedEvent -= RestorePurchasesFailedEvent;
        AlertViewCrossPlatform.alertButtonClickedEvent -= AlertButtonClickedEvent;

		LevelCarousel.carouselIndexChangedEvent -= CarouselIndexChangedEvent;
	}

	void Awake () {
        Instance = this;
	}

	/// <summary>
	/// Defaults to Candyland and Mellero, then switches to character select before
	/// ChangeForCurrentMenuChoice. That method branches on menuType and would otherwise draw the
	/// level widgets.
	/// </summary>
	void Start () {
        purchasingCover.gameObject.SetActive(false);

        UpdateLanguageAssets();

        currentLevelMeta = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
        currentCharacterMeta = DataModule.Instance().GetMetaForCharacterType(CharacterType.Mellero);

        SwitchMenu(MenuType.CharacterSelect);
        ChangeForCurrentMenuChoice();
        PositionForScreen();
	}

    /// <summary>
    /// The fade value comes from the level carousel in both menus and is clamped to 0..1. Only
    /// alpha is replaced, so each widget keeps its colour.
    /// </summary>
    void Update () {
        if (GameBalancing.dynamicScreenPos) {
            PositionForScreen();
        }

        float alpha = levelCarousel.GetNormalisedProximityToEntry(1.5f);
		alpha = Mathf.Clamp(alpha, 0, 1f);

        menuChoiceText.color = new Color(menuChoiceText.color.r, menuChoiceText.color.g, menuChoiceText.color.b, alpha);
        highDistanceText.color = new Color(highDistanceText.color.r, highDistanceText.color.g, highDistanceText.color.b, alpha);
        unlockText.color = new Color(unlockText.color.r, unlockText.color.g, unlockText.color.b, alpha);

        // Each action button must have its background tk2dSprite on its first child, and every
        // Text below the button fades along with it.
        tk2dSprite runButtonBGSprite = runButton.transform.GetChild(0).GetComponent<tk2dSprite>();
        runButtonBGSprite.color = new Color(runButtonBGSprite.color.r, runButtonBGSprite.color.g, runButtonBGSprite.color.b, alpha);
        
        Text[] runButtonTexts = runButton.GetComponentsInChildren<Text>();
        foreach (Text text in runButtonTexts) {
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }

        tk2dSprite buyButtonBGSprite = buyButton.transform.GetChild(0).GetComponent<tk2dSprite>();
        buyButtonBGSprite.color = new Color(buyButtonBGSprite.color.r, buyButtonBGSprite.color.g, buyButtonBGSprite.color.b, alpha);

        Text[] buyButtonTexts = buyButton.GetComponentsInChildren<Text>();
        foreach (Text text in buyButtonTexts) {
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }

        tk2dSprite comingSoonButtonBGSprite = comingSoonButton.transform.GetChild(0).GetComponent<tk2dSprite>();
        comingSoonButtonBGSprite.color = new Color(comingSoonButtonBGSprite.color.r, comingSoonButtonBGSprite.color.g, comingSoonButtonBGSprite.color.b, alpha);

        Text[] comingSoonButtonTexts = comingSoonButton.GetComponentsInChildren<Text>();
        foreach (Text text in comingSoonButtonTexts) {
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }
    }

    /// <summary>
    /// Places the corner buttons by screen fractions through the GUI camera, falling back to the
    /// main camera when no object named GUICamera carries a Camera. On a 1920x1080 screen the
    /// options button goes to the world point under pixel (192, 918) and the YouTube button under
    /// (1728, 918).
    /// </summary>
    private void PositionForScreen () {
        GameObject guiCameraObject = GameObject.Find("GUICamera");
        Camera cam = guiCameraObject == null ? null : guiCameraObject.GetComponent<Camera>();
        if (cam == null) {
            cam = Camera.main;
        }

        Vector3 pos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.10f, Screen.height * 0.85f, 0f));
        optionsButton.transform.position = new Vector3(pos.x, pos.y, optionsButton.transform.position.z);
        
        pos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.90f, Screen.height * 0.85f, 0f));
        youTubeButton.transform.position = new Vector3(pos.x, pos.y, youTubeButton.transform.position.z);

        // Nav buttons take only the x of the converted point; their y and z stay as placed in the
        // scene, so the zero height has no effect.
        pos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.105f, Screen.height * 0.00f, 0f));
        navLeftButton.transform.position = new Vector3(pos.x, navLeftButton.transform.position.y, navLeftButton.transform.position.z);

        pos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.895f, Screen.height * 0.00f, 0f));
        navRightButton.transform.position = new Vector3(pos.x, navRightButton.transform.position.y, navRightButton.transform.position.z);
    }
	
    /// <summary>
    /// Re-applies the title, replays the last carousel index to reload the meta and translated
    /// texts, and then swaps the logo and nav sprites.
    /// </summary>
    public void UpdateLanguage() {
		SwitchMenu(menuType);
		CarouselIndexChangedEvent(lastMenuIndex);
        UpdateLanguageAssets();
	}

    /// <summary>
    /// The logo sprite, the logo icon's position and scale, and the nav arrow sprites all differ
    /// for right-to-left languages. The nav sprites change only when a child tk2dSprite is found.
    /// </summary>
    private void UpdateLanguageAssets () {

        if (ArabicAlignment.IsRightToLeftLanguage()) {
            logoRunSprite.SetSprite("RUN LOGO small_ar");
            arabicLogoIcon.transform.localPosition = new Vector3(168, 88, arabicLogoIcon.transform.localPosition.z);
            arabicLogoIcon.scale = new Vector3(350, 350, arabicLogoIcon.scale.z);

            tk2dSprite backButtonSprite = navLeftButton.GetComponentInChildren<tk2dSprite>();
            if (backButtonSprite != null) {
                backButtonSprite.SetSprite("menu_back_button_ar");
            }

            tk2dSprite nextButtonSprite = navRightButton.GetComponentInChildren<tk2dSprite>();
            if (nextButtonSprite != null) {
                nextButtonSprite.SetSprite("menu_next_button_ar");
            }
        }
        else {
            logoRunSprite.SetSprite("RUN LOGO small");
            arabicLogoIcon.transform.localPosition = new Vector3(-170, 87, arabicLogoIcon.transform.localPosition.z);
            arabicLogoIcon.scale = new Vector3(400, 400, arabicLogoIcon.scale.z);

            tk2dSprite backButtonSprite = navLeftButton.GetComponentInChildren<tk2dSprite>();
            if (backButtonSprite != null) {
                backButtonSprite.SetSprite("menu_back_button");
            }

            tk2dSprite nextButtonSprite = navRightButton.GetComponentInChildren<tk2dSprite>();
            if (nextButtonSprite != null) {
                nextButtonSprite.SetSprite("menu_next_button");
            }
        }
    }

    /// <summary>
    /// Shows only the carousel for mType and sets the title. It does not redraw the choice widgets.
    /// </summary>
    private void SwitchMenu(MenuType mType) {
        levelCarousel.gameObject.SetActive(mType == MenuType.LevelSelect);
        characterCarousel.gameObject.SetActive(mType == MenuType.CharacterSelect);

        menuType = mType;

        if (menuType == MenuType.LevelSelect) {
            menuTitleText.text = Language.Get("MENU_CHOOSE_ADVENTURE");
        }
        else if (menuType == MenuType.CharacterSelect) {
            menuTitleText.text = Language.Get("MENU_CHOOSE_CHARACTER_TITLE");
        }
    }

    /// <summary>
    /// Forwards Setup to every level menu and character menu in the arrays.
    /// </summary>
    public void Setup() {
        foreach (LevelMenu levelMenu in levelMenus) {
            levelMenu.Setup();
        }

        foreach (CharacterMenu characterMenu in characterMenus) {
            characterMenu.Setup();
        }
    }

    /// <summary>
    /// The index is cast straight to LevelType or CharacterType, so carousel order must match enum
    /// values: index 2 loads the meta for the member whose value is 2.
    /// </summary>
    public void CarouselIndexChangedEvent (int index) {
        if (menuType == MenuType.LevelSelect) {
            LevelType newLevelType = (LevelType)index;
            currentLevelMeta = DataModule.Instance().GetMetaForLevelType(newLevelType);


        }
        else {
            CharacterType newCharacterType = (CharacterType)index;
            currentCharacterMeta = DataModule.Instance().GetMetaForCharacterType(newCharacterType);
        }

        ChangeForCurrentMenuChoice();

        FadeInLevelUI();
        lastMenuIndex = index;

    }

    /// <summary>
    /// When the easy-buy flag for the active menu is set, the store is skipped and the success
    /// handler runs at once. Otherwise the store is asked, and the outcome arrives through the
    /// events subscribed in OnEnable.
    /// </summary>
    public void TryUnlockItem (string productID) {
        Debug.Log("#IAP: Try to unlock item with IAP:" + productID + ", menuType: "+menuType);
        
        if (menuType == MenuType.LevelSelect && GameBalancing.easyBuyLevels) {
            PurchaseSucceededWithProductID(productID);
        }
        else if (menuType == MenuType.CharacterSelect && GameBalancing.easyBuyCharacters) {
            PurchaseSucceededWithProductID(productID);
        }
        else {
            IAPCrossPlatform.Instance().TryPurchaseProduct(productID);   
        }
    }

    public void RestorePurchases () {
        IAPCrossPlatform.Instance().RestorePurchases();
    }

    /// <summary>
    /// Starts only when both the current level and the current character are Available. Both
    /// choices are stored in DataModule before GameScene loads.
    /// </summary>
    public void PlayLevel() {
        if (currentLevelMeta.levelState != LevelState.Available) {
            return;
        }
        if (currentCharacterMeta.characterState != CharacterState.Available) {
            return;
        }

        DataModule.Instance().SwitchLevel(currentLevelMeta.levelType);
        DataModule.Instance().SwitchCharacter(currentCharacterMeta.characterType);

		loadingScreen.LoadLevel("GameScene");
    }

    /// <summary>
    /// Moves whichever carousel is active; the new selection is applied in
    /// CarouselIndexChangedEvent, not here.
    /// </summary>
    public void MoveLeft () {
        FadeOutLevelUI();
        if (menuType == MenuType.LevelSelect) {
            levelCarousel.MoveLeft();
        }
        else {
            characterCarousel.MoveLeft();
        }



    }

    public void MoveRight () {
        FadeOutLevelUI();
        if (menuType == MenuType.LevelSelect) {
            levelCarousel.MoveRight();
        }
        else {
            characterCarousel.MoveRight();
        }
    }

    public void FadeOutLevelUI () {
    }

    public void FadeInLevelUI () {
    }

    public void ChangeForCurrentMenuChoice () {
        if (menuType == MenuType.LevelSelect) {
            ChangeForCurrentLevel();
        }
        else {
            ChangeForCurrentCharacter();
        }
    }

    /// <summary>
    /// Shows the high-distance and unlock texts, hides the character bar and the choose-character
    /// button, and shows exactly one of run, coming soon or buy for the level state, relabelled in
    /// the current language. Any state other than these three leaves the buttons as they were.
    /// </summary>
    public void ChangeForCurrentLevel() {

        highDistanceText.gameObject.SetActive(true);
        highDistanceText.text = currentLevelMeta.GetHighDistanceText();
        menuChoiceText.text = Language.Get(currentLevelMeta.levelDisplayName).ToUpper();

        unlockText.gameObject.SetActive(true);
        unlockText.text = currentLevelMeta.GetUnlockDistanceText();

        characterBarBackground.gameObject.SetActive(false);


        if (currentLevelMeta.levelState == LevelState.ComingSoon) {
            runButton.gameObject.SetActive(false);
            comingSoonButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);

            Text[] texts = comingSoonButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_COMING_SOON");
            }
        }
        else if (currentLevelMeta.levelState == LevelState.Locked) {
            runButton.gameObject.SetActive(false);
            comingSoonButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);

            Text[] texts = buyButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_BUY");
            }
        }
        else if (currentLevelMeta.levelState == LevelState.Available) {
            runButton.gameObject.SetActive(true);
            comingSoonButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);

            Text[] texts = runButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_RUN");
            }
        }

        chooseCharacterButton.gameObject.SetActive(false);

        // The dot index is the level type's numeric value, so it must be below the indicator's
        // page count or the highlight is skipped with a warning.
        pageIndicator.HighlightPageIndex((int)currentLevelMeta.levelType);
    }

    /// <summary>
    /// Mirrors the level view with the choose-character button in place of run, labelled with the
    /// run key. The run button is always hidden here.
    /// </summary>
    public void ChangeForCurrentCharacter () {
        highDistanceText.gameObject.SetActive(false);

        // Right-to-left text puts the character name before the phrase; left-to-right puts it
        // after.
        if (ArabicAlignment.IsRightToLeftLanguage()) {
            menuChoiceText.text = Language.Get(currentCharacterMeta.characterDisplayName).ToUpper() + " " + Language.Get("RUN_AS");
        }
        else {
            menuChoiceText.text = Language.Get("RUN_AS") + " " + Language.Get(currentCharacterMeta.characterDisplayName).ToUpper();
        }
        unlockText.gameObject.SetActive(false);
        characterBarBackground.gameObject.SetActive(true);

        if (currentCharacterMeta.characterState == CharacterState.ComingSoon) {
            chooseCharacterButton.gameObject.SetActive(false);
            comingSoonButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);

            Text[] texts = comingSoonButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_COMING_SOON");
            }
        }
        else if (currentCharacterMeta.characterState == CharacterState.Locked) {
            chooseCharacterButton.gameObject.SetActive(false);
            comingSoonButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);

            Text[] texts = buyButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_BUY");
            }
        }
        else if (currentCharacterMeta.characterState == CharacterState.Available) {
            chooseCharacterButton.gameObject.SetActive(true);
            comingSoonButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);

            Text[] texts = chooseCharacterButton.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.text = Language.Get("MENU_BUTTON_RUN");
            }
        }

        runButton.gameObject.SetActive(false);
        
        pageIndicator.HighlightPageIndex((int)currentCharacterMeta.characterType);
    }



    public void ProductRequestSucceeded () {

        UtilityFunctions.HideActivityView();
    }

    public void ProductRequestFailed (string error) {

		UtilityFunctions.HideActivityView();
    }



    /// <summary>
    /// The same ID goes to both the level unlock and the character unlock, so either kind of
    /// product is handled, and then the current view is redrawn.
    /// </summary>
    public void PurchaseSucceededWithProductID(string productID) {
        Debug.Log("#IAPX: MainMenu PurchaseSucceededWithProductID: " + productID);
        
        purchasingCover.gameObject.SetActive(false);
		UtilityFunctions.HideActivityView();

        DataModule.Instance().UnlockLevelWithProductId(productID);
        DataModule.Instance().UnlockCharacterWithProductId(productID);

        ChangeForCurrentMenuChoice();



    }

    /// <summary>
    /// Unlocks just as a purchase does, but leaves the cover and activity view untouched.
    /// </summary>
    public void PurchaseFoundWithProductID(string productID) {
        Debug.Log("#IAPX: MainMenu PurchaseFoundWithProductID: " + productID);
        DataModule.Instance().UnlockLevelWithProductId(productID);
        DataModule.Instance().UnlockCharacterWithProductId(productID);

        ChangeForCurrentMenuChoice();
    }

    /// <summary>
    /// Every failure hides the cover and activity view and shows an alert. NoProducts also restarts
    /// the store connection with all product IDs from DataModule.
    /// </summary>
    public void PurchaseFailed (IAPCrossPlatform.PurchaseFailReason reasonCode, string error) {
        purchasingCover.gameObject.SetActive(false);
        
        UtilityFunctions.HideActivityView();

        if (reasonCode == IAPCrossPlatform.PurchaseFailReason.NoProducts) {
            IAPCrossPlatform.Instance().StartConnect(DataModule.Instance().GetAllProductIDs());
        }

        if (reasonCode == IAPCrossPlatform.PurchaseFailReason.NoProducts) {
            AlertViewCrossPlatform.Instance().ShowAlertView(Language.Get("PURCHASE_FAILED_TITLE"), Language.Get("PURCHASE_FAILED_MESSAGE_NO_PRODUCTS"), new string[] { Language.Get("OK") });
        }
        else if (reasonCode == IAPCrossPlatform.PurchaseFailReason.ProductNotFound) {
            AlertViewCrossPlatform.Instance().ShowAlertView(Language.Get("PURCHASE_FAILED_TITLE"), Language.Get("PURCHASE_FAILED_MESSAGE_PRODUCT_NOT_FOUND"), new string[] { Language.Get("OK") });
        }
        else {
            AlertViewCrossPlatform.Instance().ShowAlertView(Language.Get("PURCHASE_FAILED_TITLE"), Language.Get("PURCHASE_FAILED_MESSAGE_UNKNOWN_ERROR"), new string[] { Language.Get("OK") });
        }
    }

    public void PurchaseCancelled(string error) {
        purchasingCover.gameObject.SetActive(false);

        UtilityFunctions.HideActivityView();
    }

    public void RestorePurchasesSucceededEvent () {
        purchasingCover.gameObject.SetActive(false);

        UtilityFunctions.HideActivityView();

        AlertViewCrossPlatform.Instance().ShowAlertView(Language.Get("RESTORE_PURCHASE_SUCCEEDED_TITLE"), Language.Get("RESTORE_PURCHASE_SUCCEEDED_MESSAGE"), new string[] { Language.Get("OK") });
    }

    /// <summary>
    /// The alert body is the store's error string rather than a translated message.
    /// </summary>
    public void RestorePurchasesFailedEvent (string error) {
        purchasingCover.gameObject.SetActive(false);

        UtilityFunctions.HideActivityView();

        AlertViewCrossPlatform.Instance().ShowAlertView(Language.Get("RESTORE_PURCHASE_FAILED_TITLE"), error, new string[] { Language.Get("OK") });
    }

    /// <summary>
    /// Only logs which button was pressed.
    /// </summary>
    public void AlertButtonClickedEvent(string button) {
        Debug.Log("#ALERTX: clicked button: " + button);
    }

    /// <summary>
    /// Each input handler from here on returns early while a popup is shown or a purchase is in
    /// progress, so the menu cannot change under an open popup or payment.
    /// </summary>
    private void NavLeft_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        MoveLeft();
    }

    private void NavRight_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        MoveRight();
    }

    private void Options_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        AudioController.Play(DataModule.buttonSFXName);
        MenuManager.Instance.ShowOptions();
    }

    private void YouTube_Btn() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        AudioController.Play(DataModule.buttonSFXName);

        // Logs an analytics event before opening the external page.
        FlurryCrossPlatform.Instance().LogEvent("YouTube_Button_Pressed");

        Application.OpenURL("http://www.kidsvideos.example/ar/videos");
    }

    private void ChooseLevel_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        AudioController.Play(DataModule.buttonSFXName);

        PlayLevel();
    }

    /// <summary>
    /// Switches to level select but does not redraw the choice widgets itself.
    /// </summary>
    private void ChooseCharacter_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }

        AudioController.Play(DataModule.buttonSFXName);

        SwitchMenu(MenuType.LevelSelect);
    }

    /// <summary>
    /// Buys the item of the active menu: the level product in level select, the character product
    /// otherwise.
    /// </summary>
    private void Buy_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
        
        AudioController.Play(DataModule.buttonSFXName);

        if (menuType == MenuType.LevelSelect) {
            TryUnlockItem(currentLevelMeta.iapProductID);
        }
        else {
            TryUnlockItem(currentCharacterMeta.iapProductID);
        }
    }

    /// <summary>
    /// Has only the guards; pressing it does nothing else.
    /// </summary>
    private void ComingSoon_Button() {
        if (MenuManager.Instance.showingPopup) {
            return;
        }
        if (IAPCrossPlatform.Instance().purchaseInProgress) {
            return;
        }
    }
}
