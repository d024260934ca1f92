/*
 * Central static store of game state: sound names, options, achievements, tutorials, level and
 * character metadata, and apple, play and mega-date counters. Instance lazily builds the single
 * object. Its constructor loads the metadata assets, builds achievements and tutorials, applies
 * saved unlocks, then loads options and player data. The data sit in static properties with
 * private setters, so only these methods change them, and most changes are written through
 * SaveModule at once. Tutorial methods drive GameManager, and achievement tests are blocked while
 * the intro tutorial is on.
 */
using UnityEngine;





public class DataModule {
	
	public static string buttonSFXName = "Candyland Button 1";
	
	public static string JumpSFXName = "Mellero Run jump";
	public static string bubbleActivateSFXName = "Candyland Powerup_Bonus 6";
	
	public static string magnetActivateSFXName = "Candyland Powerup_Bonus 8";
	
	public static string powerslideActivateSFXName = "Candyland Powerup_Bonus 2";
	public static string powerupPickUpSFXName = "Candyland Powerup_Bonus 1";
	public static string x2ActivateSFXName = "Candyland Powerup_Bonus 7";
	public static string facePlantSFXName = "Candyland Faceplant";
	public static string bounceSFXName = "Candyland Minion_Obstacle Bounce 4";
	public static string minionSplatSFXName = "Mellero Run minion hit_bad";
	public static string pickupFruitSFXName = "Mellero Run fruit collect ";
	public static string pickupBigFruitSFXName = "Mellero Run big fruit collect";
	public static string monsterRoarSFXName = "Candyland monster ";
	
	public static string mainMusicName = "Candyland Main Music Comp Long 2";
	
	public static bool musicOn {get; private set;}
	
	public static bool soundOn {get; private set;}

	public static bool vibrationOn {get; private set;}
	
	public static bool tutorialIntroOn {get; private set;}
	
	public static bool hasBoughtDesert {get;private set;}
	
	public static Achievement[] achievements {
		get; private set;
	}
	
	public static Tutorial[] tutorials {
		get; private set;
	}
	
	public static int numPlays {
		get; private set;
	}
	
	public static int nextRateUsNumPlays {
		get; private set;
	}
	
	public static int totalApples {
		get; private set;
	}
	
	public static int megaDates {
		get; private set;
	}
	
	public static TutorialStage currentTutorialStage {
		get; private set;
	}
	
	public static LevelMeta[] levelMetas {
		get; private set;
	}
	
	public static Level currentLevel {
		get; private set;
	}
	
	public static CharacterMeta[] characterMetas {
		get; private set;
	}
	
	public static Character currentCharacter {
		get; private set;
	}
	
	
	
	static DataModule _instance = null;
	
	/// <summary>
	/// The first call builds the one instance and runs all loading in the constructor; later calls
	/// return that instance and ignore fromSplash.
	/// </summary>
	public static DataModule Instance(bool fromSplash = false)
	{
		if (_instance == null)
		{
			_instance = new DataModule(fromSplash);
		}
		return _instance;
	}
	
	
	public DataModule (bool fromSplash) {
		
		
		// load level and character meta data
		
		levelMetas = new LevelMeta[3];
		levelMetas[0] = Resources.Load("LevelMeta/CandylandMeta") as LevelMeta;
		levelMetas[1] = Resources.Load("LevelMeta/DesertMeta") as LevelMeta;
		levelMetas[2] = Resources.Load("LevelMeta/SpaceMeta") as LevelMeta;
		
		foreach (LevelMeta levelMeta in levelMetas) {
			levelMeta.SetupFromAsset();
		}
		
		characterMetas = new CharacterMeta[3];
		characterMetas[0] = Resources.Load("CharacterMeta/MelleroMeta") as CharacterMeta;
		characterMetas[1] = Resources.Load("CharacterMeta/ObaidMeta") as CharacterMeta;
		characterMetas[2] = Resources.Load("CharacterMeta/ShammaMeta") as CharacterMeta;
		
		// Each character meta's iapProductID and runtime state are assigned only by
		// SetupFromAsset, so this loop must run before UnlockCharacterWithProductId or
		// GetAllProductIDs read them.
		foreach (CharacterMeta characterMeta in characterMetas) {
			characterMeta.SetupFromAsset();
		}
		
		// prepare stuff
		MakeAchievements();
		// Achievements must exist before LoadAchievementUnlocks indexes into them, and tutorials
		// before LoadPlayerData toggles tutorial mode.
		MakeTutorials();
		LoadAchievementUnlocks();
		
		LoadOptions();
		
		LoadPlayerData();
	}
	
	
	
	/// <summary>
	/// Fetches every tutorial and achievement text from Language again. Call it after the active
	/// language changes, since the texts are otherwise fixed when created.
	/// </summary>
	public void UpdateLanguage () {
		UpdateLanguageTutorials();
		UpdateLanguageAchievements();
	}
	
	
	/// <summary>
	/// Loads the Character asset named by the type's meta from the Characters resource folder and
	/// makes it current. A type with no meta gets null from the lookup, so reading
	/// meta.characterAssetName throws.
	/// </summary>
	public void SwitchCharacter (CharacterType characterType) {
		CharacterMeta meta = GetMetaForCharacterType(characterType);
		currentCharacter = Resources.Load("Characters/"+meta.characterAssetName) as Character;
		currentCharacter.SetupFromAsset();
	}
	
	
	/// <summary>
	/// Linear search that returns the first meta with that type, or null after a warning.
	/// </summary>
	public CharacterMeta GetMetaForCharacterType (CharacterType characterType) {
		foreach (CharacterMeta meta in characterMetas) {
			if (meta.characterType == characterType) {
				return meta;
			}
		}
		Debug.LogWarning("Could not find meta for character type:"+characterType);
		return null;
	}
	
	public CharacterMeta GetMetaForCurrentCharacter () {
		return GetMetaForCharacterType(currentCharacter.characterType);
	}
	
	
	/// <summary>
	/// Matches against the platform-specific ID chosen in SetupFromAsset. UnlockCharacter refuses a
	/// ComingSoon character, but the meta is still returned here, so a non-null result does not
	/// prove the unlock happened.
	/// </summary>
	public CharacterMeta UnlockCharacterWithProductId (string productID) {
		foreach (CharacterMeta meta in characterMetas) {
			if (meta.iapProductID == productID) {
				meta.UnlockCharacter();
				return meta;
			}
		}
		Debug.LogWarning("Could not find character to unlock with productID: '"+productID+"'");
		return null;
	}
	
	
	
	
	/// <summary>
	/// Same pattern as SwitchCharacter, loading from the Levels resource folder.
	/// GetMetaForCurrentLevel, FinishedGame and the current high-score getters all need this to
	/// have run.
	/// </summary>
	public void SwitchLevel (LevelType levelType) {
		LevelMeta meta = GetMetaForLevelType(levelType);
		currentLevel = Resources.Load("Levels/"+meta.levelAssetName) as Level;
		currentLevel.SetupFromAsset();
	}
	
	
	public LevelMeta GetMetaForLevelType (LevelType levelType) {
		foreach (LevelMeta meta in levelMetas) {
			if (meta.levelType == levelType) {
				return meta;
			}
		}
		Debug.LogWarning("Could not find meta for level type:"+levelType);
		return null;
	}
	
	public LevelMeta GetMetaForCurrentLevel () {
		return GetMetaForLevelType(currentLevel.levelType);
	}
	
	/// <summary>
	/// Looks up by the level a purchase unlocks, not by the meta's own type, and returns the first
	/// such meta.
	/// </summary>
	public LevelMeta GetLevelMetaThatUnlocksLevelType (LevelType levelType) {
		foreach (LevelMeta meta in levelMetas) {
			if (meta.levelTypeUnlocked == levelType) {
				return meta;
			}
		}
		// here we're not giving a warning because most levels are not unlocked
		// by buying another level, so this result is intentional in many cases
		return null;
	}
	
	public LevelMeta UnlockLevelWithProductId (string productID) {
		foreach (LevelMeta meta in levelMetas) {
			if (meta.iapProductID == productID) {
				meta.UnlockLevel();
				return meta;
			}
		}
		Debug.LogWarning("Could not find level to unlock with productID: '"+productID+"'");
		return null;
	}
	
	/// <summary>
	/// Finds the meta by its own levelType and unlocks the first match; returns null with a warning
	/// when none matches.
	/// </summary>
	public LevelMeta UnlockLevelOfType (LevelType levelType) {
		foreach (LevelMeta meta in levelMetas) {
			if (meta.levelType == levelType) {
				meta.UnlockLevel();
				return meta;
			}
		}
		Debug.LogWarning("Could not find level to unlock with levelType: '"+levelType+"'");
		return null;
	}
	
	
	
	/// <summary>
	/// Array order matters twice. GetNextIntroTutorialStage walks it to pick the next intro stage,
	/// and UpdateLanguageTutorials rewrites the texts by fixed index, so any reordering must be
	/// mirrored there. The face-plant card replaces [%amount] with GameBalancing.facePlantTaps,
	/// e.g. 3.
	/// </summary>
	private void MakeTutorials () {

		float range = 90f;
		tutorials = new Tutorial[7];
		tutorials[0] = new Tutorial(TutorialStage.FirstJump, Language.Get("TUTORIAL_CARD_1", range, false), "button_bg", 3, true, 2.5f, 1f);
		tutorials[1] = new Tutorial(TutorialStage.DoubleJump, Language.Get("TUTORIAL_CARD_2", range, false), "button_bg", 3, true, 2.5f, 1f);
		tutorials[2] = new Tutorial(TutorialStage.JumpAndGlide, Language.Get("TUTORIAL_CARD_3", range, false), "button_bg", 3, true, 2.5f, 1f);
		tutorials[3] = new Tutorial(TutorialStage.DoubleJumpAndGlide, Language.Get("TUTORIAL_CARD_4", range, false), "button_bg", 3, true, 2.5f, 1f);
		// The arguments follow the order used for every card; the first six are intro cards, and this
		// one and the face-plant card end with a shorter gap.
		tutorials[4] = new Tutorial(TutorialStage.FillPowerMeter, Language.Get("TUTORIAL_CARD_5", range, false), "button_bg", 1, true, 4.5f, 0.05f);
		
		tutorials[5] = new Tutorial(TutorialStage.AvoidStuff, Language.Get("TUTORIAL_CARD_6", range, false), "button_bg", 1, true, 5f, 3f);
		
		string facePlantText = Language.Get("TUTORIAL_CARD_7", range, false);
		facePlantText = facePlantText.Replace("[%amount]", string.Empty+GameBalancing.facePlantTaps);
		tutorials[6] = new Tutorial(TutorialStage.FacePlant, facePlantText, "button_bg", 1, false, 0.1f, 0.05f);
	}
	
	
	/// <summary>
	/// Uses the same keys and indices as MakeTutorials. It repeats the face-plant tap substitution
	/// because the raw text is fetched anew.
	/// </summary>
	private void UpdateLanguageTutorials () {
		float range = 90f;
		
		tutorials[0].UpdateText(Language.Get("TUTORIAL_CARD_1", range, false));
		tutorials[1].UpdateText(Language.Get("TUTORIAL_CARD_2", range, false));
		tutorials[2].UpdateText(Language.Get("TUTORIAL_CARD_3", range, false));
		tutorials[3].UpdateText(Language.Get("TUTORIAL_CARD_4", range, false));
		tutorials[4].UpdateText(Language.Get("TUTORIAL_CARD_5", range, false));
		
		tutorials[5].UpdateText(Language.Get("TUTORIAL_CARD_6", range, false));
		
		string facePlantText = Language.Get("TUTORIAL_CARD_7", range, false);
		facePlantText = facePlantText.Replace("[%amount]", string.Empty+GameBalancing.facePlantTaps);
		tutorials[6].UpdateText(facePlantText);
	}
	
	/// <summary>
	/// Returns the first intro tutorial not yet completed, in array order. Once all are done, each
	/// call notifies GameManager again, clears the intro flag and current stage, and returns
	/// Unknown. Unlike SetTutorialMode, it does not call ToggleOn on the tutorials.
	/// </summary>
	public TutorialStage GetNextIntroTutorialStage() {
		foreach (Tutorial tut in tutorials) {
			if (tut.isIntro && !tut.completed) {
				return tut.stage;
			}
		}
		
		GameManager.Instance.IntroTutorialFinished();
		tutorialIntroOn = false;
		currentTutorialStage = TutorialStage.Unknown;
		return TutorialStage.Unknown;
	}
	
	/// <summary>
	/// Completed and already-current tutorials are skipped, so a running stage is not restarted.
	/// Otherwise the first tutorial with the stage is started and recorded as current; null means
	/// nothing started.
	/// </summary>
	public Tutorial CheckForStartTutorialStage (TutorialStage stage) {
		foreach (Tutorial tut in tutorials) {
			if (tut.completed || tut.isCurrent) continue;
			if (tut.stage == stage) {
				tut.Start();
				currentTutorialStage = stage;
				return tut;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Outside intro mode nothing is blocked, and a stage that has no tutorial is never blocked
	/// either.
	/// </summary>
	public bool CheckTutorialProhibitsMove(TutorialStage stage) {
		if (!tutorialIntroOn) {
			return false;
		}
		
		foreach (Tutorial tut in tutorials) {
			if (tut.stage == stage) {
				// if this tutorial is neither completed nor current, it means that
				// this stage is not allowed to be used
				return !tut.completed && !tut.isCurrent;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Outside intro mode every stage counts as complete; in intro mode a stage with no tutorial
	/// counts as not complete.
	/// </summary>
	public bool CheckTutorialComplete(TutorialStage stage) {
		if (!tutorialIntroOn) {
			return true;
		}
		
		foreach (Tutorial tut in tutorials) {
			if (tut.stage == stage) {
				return tut.completed;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true as soon as one matching tutorial's DoTask reports success, after starting the
	/// countdown with its timeToNext and refreshing the popup. A false DoTask still refreshes the
	/// popup when that tutorial is current, and the method then returns false.
	/// </summary>
	public bool DoneTutorialWithStage (TutorialStage stage) {
		foreach (Tutorial tut in tutorials) {
			if (tut.stage == stage) {
				if (tut.DoTask()) {
					GameManager.Instance.CountdownToNextIntroTutorial(tut.timeToNext);
					GameManager.Instance.UpdateTutorialPopup(tut);
					return true;
				} else {
					if (tut.isCurrent) {
						// even if the task is already done for this tutorial, if it were current, 
						// that means it might have had not started its action if it were to be started
						GameManager.Instance.UpdateTutorialPopup(tut);
					}
				}
				
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Keeps the static flag and every tutorial's on state in step; GetNextIntroTutorialStage
	/// clears only the flag.
	/// </summary>
	public void SetTutorialMode (bool on) {
		tutorialIntroOn = on;
		foreach (Tutorial tut in tutorials) {
			tut.ToggleOn(tutorialIntroOn);
		}
	}
	
	
	
	// ACHIEVEMENTS
	
	
	public void LoadAchievementUnlocks () {
		// The saved array is matched by index. If it is shorter than the list, say 20 entries for
		// 29 achievements, entries 20 to 28 keep their current state. Saved entries beyond the
		// list are ignored.
		bool[] unlocks = SaveModule.LoadAchievementUnlocks();
		for (int i=0; i<achievements.Length; i++) {
			if (unlocks.Length > i) {
				achievements[i].SetUnlocked(unlocks[i]);
			}
		}
	}
	
	/// <summary>
	/// The save format is the position in achievements, so reordering MakeAchievements shifts saved
	/// unlocks onto other achievements.
	/// </summary>
	private void SaveAchievementUnlocks() {
		bool[] unlocks = new bool[achievements.Length];
		for (int i=0; i<achievements.Length; i++) {
			unlocks[i] = achievements[i].unlocked;
		}
		
		SaveModule.SaveAchievementUnlocks(unlocks);
	}
	
	/// <summary>
	/// Returns null during the intro tutorial, so nothing unlocks then. At most one achievement
	/// unlocks per call. A report of 1200 meters with the 100, 500 and 1000 goals all locked
	/// unlocks only the 100 one, and the others wait for later reports. The whole unlock list is
	/// saved on each unlock.
	/// </summary>
	public Achievement TestAchievementType (AchievementType type, int value) {
		if (tutorialIntroOn) {
			return null;
		}
		
		foreach (Achievement ach in achievements) {
			if (ach.Test(type, value)) {
				SaveAchievementUnlocks();
				return ach;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same rules as the numeric overload, but it matches on enemy type instead of a threshold.
	/// </summary>
	public Achievement TestAchievementType (AchievementType type, EnemyType enemyType) {
		if (tutorialIntroOn) {
			return null;
		}
		
		foreach (Achievement ach in achievements) {
			if (ach.Test(type, enemyType)) {
				SaveAchievementUnlocks();
				return ach;
			}
		}
		
		return null;
	}
	
	
	
	
	private void MakeAchievements() {
		// Each index is also the slot in the saved unlock array, so new achievements belong at the
		// end.
		achievements = new Achievement[29];
		achievements[0] = MakeRunMetersAchievement(100);
		achievements[1] = MakeRunMetersAchievement(500);
		achievements[2] = MakeRunMetersAchievement(1000);
		achievements[3] = MakeRunMetersAchievement(2000);
		achievements[4] = MakeRunMetersAchievement(5000);
		achievements[5] = MakeRunMetersAchievement(10000);
		achievements[6] = MakeRunMetersAchievement(15000);
		achievements[7] = MakeRunMetersAchievement(20000);
		achievements[8] = MakeRunMetersAchievement(25000);
		achievements[9] = MakeRunMetersAchievement(50000);
		
		achievements[10] = new Achievement("ACH_MINION_DEATH_TITLE", "ACH_MINION_DEATH_TEXT", "minion death Separate_25-2-2014", AchievementType.MinionBounce);
		achievements[11] = new Achievement("ACH_DOUBLE_MINION_TITLE", "ACH_DOUBLE_MINION_TEXT", "minion death x2 Separate_25-2-2014", AchievementType.MinionDoubleBounce);
		achievements[12] = new Achievement("ACH_TRIPLE_MINION_TITLE", "ACH_TRIPLE_MINION_TEXT", "minion death x3 Separate_25-2-2014", AchievementType.MinionTripleBounce);
		
		achievements[13] = MakeApplesAchievement(100);
		achievements[14] = MakeApplesAchievement(500);
		achievements[15] = MakeApplesAchievement(1000);
		achievements[16] = MakeApplesAchievement(2000);
		achievements[17] = MakeApplesAchievement(5000);
		achievements[18] = MakeApplesAchievement(10000);
		
		achievements[19] = MakeMinutesAchievement(1);
		achievements[20] = MakeMinutesAchievement(2);
		achievements[21] = MakeMinutesAchievement(3);
		achievements[22] = MakeMinutesAchievement(4);
		achievements[23] = MakeMinutesAchievement(5);
		
		achievements[24] = new Achievement("ACH_POWERSLIDE_NORMAL_TITLE", "ACH_POWERSLIDE_NORMAL_TEXT", "normal minion Separate_25-2-2014", AchievementType.EnemyPowerSlide, EnemyType.Minion_Normal);
		achievements[25] = new Achievement("ACH_POWERSLIDE_SPIDER_TITLE", "ACH_POWERSLIDE_SPIDER_TEXT", "spider minion Separate_25-2-2014", AchievementType.EnemyPowerSlide, EnemyType.Minion_Spider);
		achievements[26] = new Achievement("ACH_POWERSLIDE_BOUNCING_TITLE", "ACH_POWERSLIDE_BOUNCING_TEXT", "jumpin minion Separate_25-2-2014", AchievementType.EnemyPowerSlide, EnemyType.Minion_Bouncing);
		achievements[27] = new Achievement("ACH_POWERSLIDE_SKITTLE_TITLE", "ACH_POWERSLIDE_SKITTLE_TEXT", "skittles minion Separate_25-2-2014", AchievementType.EnemyPowerSlide, EnemyType.Minion_Skittle);

		achievements[28] = new Achievement("ACH_MULTIPLIER_TITLE", "ACH_MULTIPLIER_TEXT", "x2_25-2-2014", AchievementType.MultiplierAchieved);
	}
	
	
	private Achievement MakeRunMetersAchievement(int meters) {
		return new Achievement("ACH_RUN_TITLE", "ACH_RUN_TEXT", "distance_blank", AchievementType.MetersRan, meters);
	}
	
	private Achievement MakeApplesAchievement(int apples) {
		return new Achievement("ACH_FRUIT_TITLE", "ACH_FRUIT_TEXT", "apple Separate_25-2-2014", AchievementType.ApplesCollected, apples);
	}
	
	/// <summary>
	/// One minute uses the singular keys; larger counts use the plural ones.
	/// </summary>
	private Achievement MakeMinutesAchievement(int minutes) {
		if (minutes == 1) {
			return new Achievement("ACH_TIME_SINGULAR_TITLE", "ACH_TIME_SINGULAR_TEXT", "time_blank", AchievementType.MinutesPlayed, minutes);
		} else {
			return new Achievement("ACH_TIME_PLURAL_TITLE", "ACH_TIME_PLURAL_TEXT", "time_blank", AchievementType.MinutesPlayed, minutes);
		}
	}
	
	public void UpdateLanguageAchievements () {
		foreach (Achievement ach in achievements) {
			ach.UpdateText();
		}
	}
	
	
	
	/// <summary>
	/// Counts first, then fills a right-sized array in the same order: locked levels, then locked
	/// characters. It tests each asset's initialState, not the runtime state, so products already
	/// bought stay in the list. For example, one locked level and two locked characters give three
	/// IDs, with the level's first.
	/// </summary>
	public string[] GetAllProductIDs () {
		// let's figure out which ones actually are not available and therefore may be bought
		int numProducts = 0;
		foreach (LevelMeta levelMeta in levelMetas) {
			if (levelMeta.initialState == LevelState.Locked) {
				numProducts++;
			}
		}
		
		foreach (CharacterMeta characterMeta in characterMetas) {
			if (characterMeta.initialState == CharacterState.Locked) {
				numProducts++;
			}
		}
		
		
		string[] toAsk = new string[numProducts];
		
		
		int curIndex = 0;
		foreach (LevelMeta levelMeta in levelMetas) {
			if (levelMeta.initialState == LevelState.Locked) {
				toAsk[curIndex] = levelMeta.iapProductID;
				curIndex++;
			}
		}
		
		foreach (CharacterMeta characterMeta in characterMetas) {
			if (characterMeta.initialState == CharacterState.Locked) {
				toAsk[curIndex] = characterMeta.iapProductID;
				curIndex++;
			}
		}
		
		return toAsk;
	}
	
	
	// apple stuff
	public void SpendApples(int numApples) {
		totalApples -= numApples;
		SaveModule.SaveTotalApples(totalApples);
	}
	
	public void IncrementMegaDateCount () {
		// we assume this always is used correctly
		// like, we never check that they have 3 dates before giving a mega date
		megaDates = Mathf.Clamp(megaDates + 1, 0, GameBalancing.maxMegaDates);
		SaveModule.SaveMegaDates(megaDates);
	}
	
	/// <summary>
	/// At zero the clamp keeps it at zero, and the unchanged value is saved.
	/// </summary>
	public void DecrementMegaDateCount () {
		megaDates = Mathf.Clamp(megaDates - 1, 0, GameBalancing.maxMegaDates);
		SaveModule.SaveMegaDates(megaDates);
	}
	
	public bool HasMaxMegaDates () {
		return megaDates >= GameBalancing.maxMegaDates;
	}
	
	public void LoadOptions () {
		musicOn = SaveModule.LoadMusic();
		soundOn = SaveModule.LoadSFX();
		vibrationOn = SaveModule.LoadVibration();
	}
	
	public void ToggleMusic () {
		musicOn = !musicOn;
		SaveModule.SaveMusic(musicOn);
	}

	public void ToggleSound () {
		soundOn = !soundOn;
		SaveModule.SaveSFX(soundOn);
	}

	public void ToggleVibration () {
		vibrationOn = !vibrationOn;
		SaveModule.SaveVibration(vibrationOn);
	}
	
	public void ToggleTutorialMode() {
		SetTutorialMode(!tutorialIntroOn);
	}
	
	/// <summary>
	/// haveLotsOfFruit replaces the loaded count with 99999 in memory only; it reaches the save the
	/// next time apples are saved. A play count of zero, as for a new player, turns the intro
	/// tutorial on, and any other count turns it off.
	/// </summary>
	private void LoadPlayerData () {
		
		numPlays = SaveModule.LoadNumPlays();
		nextRateUsNumPlays = SaveModule.LoadNextRateUsPlays();
		totalApples = SaveModule.LoadTotalApples();
		megaDates = SaveModule.LoadMegaDates();
		
		if (GameBalancing.haveLotsOfFruit) {
			totalApples = 99999;
		}
		
		
		if (numPlays == 0) {
			SetTutorialMode(true);
		} else {
			SetTutorialMode(false);
		}
		
		
		Debug.Log("Loaded playerdata. NumPlays:"+numPlays+" nextRate:"+nextRateUsNumPlays+", totalApples:"+totalApples);
	}
	
	/// <summary>
	/// Requires a current level. The high score and distance are replaced only when strictly
	/// beaten, while the last distance is always recorded. Apples and the play count are added and
	/// saved at once.
	/// </summary>
	public void FinishedGame (int score, int distance, int apples) {
		
		// update highscore and highdistance of current level
		LevelMeta meta = GetMetaForCurrentLevel();
		if (score > meta.highscore) {
			meta.NewHighScore(score);
		}
		if (distance > meta.highDistance) {
			meta.NewHighDistance(distance);
		}
		meta.NewLastDistance(distance);
		
		totalApples += apples;
		SaveModule.SaveTotalApples(totalApples);

		numPlays++;
		SaveModule.SaveNumPlays(numPlays);

		
	}
	
	// this silliness is only for the sake of counting apples - the game gets reset *after* death
	public void ResetGame (int apples) {
		// Only apples are added here; numPlays is left for FinishedGame.
		totalApples += apples;
		SaveModule.SaveTotalApples(totalApples);
	}
	
	
	
	/// <summary>
	/// A negative target means the player already rated, so the prompt never shows again. Otherwise
	/// it shows once numPlays reaches the target, e.g. 7 plays against a target of 5.
	/// </summary>
	public bool ShouldShowRateUs () {
		Debug.Log("numplays:"+numPlays+", nextRateUsNumPlays:"+nextRateUsNumPlays);
		if (GameBalancing.alwaysShowRateUs) {
			return true;
		}
		
		if (nextRateUsNumPlays < 0) {
			return false;
		} else {
			return numPlays >= nextRateUsNumPlays;
		}
	}
	
	/// <summary>
	/// Rating sets the target to -1 for good, while declining pushes it rateUsGamePeriod plays
	/// ahead, e.g. 7 plays gives 12. Nothing changes once the target is already negative.
	/// </summary>
	public void FinishedRateUs (bool didRate) {
		if (nextRateUsNumPlays < 0) {
			return;
		}
		
		if (didRate) {
			nextRateUsNumPlays = -1;
		} else {
			nextRateUsNumPlays = numPlays + GameBalancing.rateUsGamePeriod;
		}
		
		SaveModule.SaveNextRateUsPlays(nextRateUsNumPlays);
	}
	
	public int GetCurrentHighDistance() {
		// Debug flag that returns a fixed 30 in place of the level's record.
		if (GameBalancing.quickHighDistanceMarker) {
			return 30;
		}
		// don't round this yet!
		return GetMetaForCurrentLevel().highDistance;
	}
	
	public int GetHighDistanceForLevel (LevelType levelType) {
		return GetMetaForLevelType(levelType).highDistance;
	}
	
	public int GetCurrentHighScore () {
		return GetMetaForCurrentLevel().highscore;
	}
	
	/// <summary>
	/// Resets achievements, the intro tutorial, level data, apples and the play count, saving each.
	/// Mega dates, the rate-us target, options and character purchases are left as they are.
	/// </summary>
	public void ClearData() {
		// clear achievements
		foreach (Achievement ach in achievements) {
			ach.SetUnlocked(false);
		}
		SaveAchievementUnlocks();
		
		// restore tutorials
		SetTutorialMode(true);
		
		// lock all levels and reset meta data
		foreach (LevelMeta metaLevel in levelMetas) {
			metaLevel.ClearData();
		}
		
		// reset apple count
		totalApples = 0;
		SaveModule.SaveTotalApples(totalApples);
		
		// reset other score-related values
		numPlays = 0;
		SaveModule.SaveNumPlays(numPlays);
	}
	
}
