// The menu scene's jobs played through the host's session, then the rules they rest on.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Dot looks up the indicator object "Dot_" + index on each call, so it reads the scene that is
	/// loaded now, and returns the name of the sprite definition that indicator currently shows.
	/// </summary>
	static string Dot(int index) { return GameObject.Find("Dot_" + index).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name; }

	/// <summary>
	/// Saved parses GeneralData.txt in the session's save directory as JSON, so assertions check
	/// what reached disk and not only the DataModule fields held in memory.
	/// </summary>
	static JObject Saved(Play play) { return JObject.Parse(File.ReadAllText(Path.Combine(play.saveDir, "GeneralData.txt"))); }

	// M1
	[Fact]
	public void M1_StartOpensOnCharacterSelectWithTitleRunAsPageDotAndMusic()
	{
		using Play play = new Play();
		// Look renders the scene as lines such as "text Name: value", "button Name" and "toggle
		// Name (Label): on"; the expected strings end in a newline so that a longer value cannot
		// pass by sharing a prefix.
		string look = play.Look();
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", look);
		Assert.Contains("text MenuChoice: RUN AS MELLERO\n", look);
		Assert.Contains("button ChooseCharacter_Button", look);
		Assert.DoesNotContain("button ChooseLevel_Button", look);
		// Only the first of the three indicators is on, which marks the first carousel entry as
		// the one shown.
		Assert.Equal(new[] { "menu_indicator_on", "menu_indicator_off", "menu_indicator_off" }, new[] { Dot(0), Dot(1), Dot(2) });
		// Output collects the logged lines, so the music check reads the log rather than the
		// rendered scene.
		Assert.Contains("[music] play Candyland Main Music Comp Long 2\n", play.Output);
	}

	// M2
	[Fact]
	public void M2_BrowsingCharactersByArrowsOrDragShowsTheButtonOfTheirState()
	{
		using Play play = new Play();
		play.Tap("NavRight_Button");
		// Waiting one second gives the carousel move time to play out before the scene is read.
		play.Wait(1);
		string look = play.Look();
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", look);
		Assert.Contains("button Buy_Button", look);
		Assert.Contains("text Label: BUY\n", look);
		Assert.DoesNotContain("button ChooseCharacter_Button", look);
		// The second indicator turning on shows that the dots follow the carousel index.
		Assert.Equal("menu_indicator_on", Dot(1));

		play.Tap("NavRight_Button");
		play.Wait(1);
		look = play.Look();
		Assert.Contains("text MenuChoice: RUN AS SHAMMA\n", look);
		// The third character is in the coming-soon state, so neither the choose button nor the
		// buy button is shown.
		Assert.Contains("button ComingSoon_Button", look);
		Assert.Contains("text Label: COMING SOON\n", look);
		Assert.DoesNotContain("button Buy_Button", look);

		// The drag starts at x=600 and moves right in 100-pixel steps to 1300, 700 pixels in all,
		// which must move the carousel back exactly one entry, from SHAMMA to OBAID.
		play.Game.Down(new Vector2(600, 540));
		for (int x = 700; x <= 1300; x += 100)
			play.Game.Move(new Vector2(x, 540));
		play.Game.Up();
		// Two seconds are allowed here so the carousel can settle after the drag is released.
		play.Wait(2);
		look = play.Look();
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", look);
		Assert.Contains("button Buy_Button", look);
	}

	// M3
	[Fact]
	public void M3_ChoosingACharacterShowsLevelsWithNameBestUnlockAndButton()
	{
		using Play play = new Play();
		// Choosing a character replaces the character carousel with the level carousel, so the
		// title, choice and button all change.
		play.Tap("ChooseCharacter_Button");
		string look = play.Look();
		Assert.Contains("text Title: CHOOSE YOUR ADVENTURE\n", look);
		Assert.Contains("text MenuChoice: CANDYLAND\n", look);
		Assert.Contains("text HighDistance: 0m\n", look);
		Assert.Contains("text Unlock: Run <color=#ff0000ff>3000m</color> to unlock the next level\n", look);
		Assert.Contains("button ChooseLevel_Button", look);
		Assert.Contains("text Label: RUN\n", look);
		Assert.DoesNotContain("button ChooseCharacter_Button", look);

		// A carousel that does not wrap stays on its first and last entries.
		LevelCarousel carousel = MainMenu.Instance.levelCarousel;
		// Wrapping is switched off on the live carousel before any press, so pressing left on the
		// first entry leaves localPosition.x at 0 and does not wrap to the last entry.
		carousel.isCircular = false;
		play.Tap("NavLeft_Button");
		play.Wait(1);
		Assert.Equal(0f, carousel.carouselTrans.localPosition.x);

		play.Tap("NavRight_Button");
		play.Wait(1);
		look = play.Look();
		Assert.Contains("text MenuChoice: DESERT\n", look);
		Assert.Contains("button Buy_Button", look);
		Assert.DoesNotContain("button ChooseLevel_Button", look);

		play.Tap("NavRight_Button");
		play.Wait(1);
		look = play.Look();
		Assert.Contains("text MenuChoice: SPACE\n", look);
		Assert.Contains("button ComingSoon_Button", look);
		Assert.DoesNotContain("button Buy_Button", look);
		play.Tap("NavRight_Button");
		play.Wait(1);
		// The carousel sits at minus index times entrySeperationDistance; SPACE has index 2, so it
		// stays at -2 times the distance, and a third right press does not move it past that
		// point.
		Assert.Equal(-2 * carousel.entrySeperationDistance, carousel.carouselTrans.localPosition.x);
		Assert.Contains("text MenuChoice: SPACE\n", play.Look());
	}

	// M4
	[Fact]
	public void M4_BuyingALockedItemFailsUnpaidAndUnlocksNothing()
	{
		using Play play = new Play();
		play.Tap("NavRight_Button");
		play.Wait(1);
		play.Tap("Buy_Button");
		// A buy attempt on a locked character that has not been paid for raises a native alert
		// whose title starts "Purchase failed".
		Assert.Contains("\nalert Purchase failed: ", play.Look());
		// Press returns true here because an OK button existed, and pressing it dismisses the
		// alert, as the check two lines down confirms.
		Assert.True(NativeAlert.Press("OK"));
		Assert.Contains("#ALERTX: clicked button: OK\n", play.Output);
		Assert.DoesNotContain("\nalert ", play.Look());

		play.Tap("Buy_Button");
		// The second attempt shows the store's own log line and the full alert text, including its
		// single OK button.
		Assert.Contains("[store] purchase character_obaid: payment not completed\n", play.Output);
		Assert.Contains("\nalert Purchase failed: The purchase could not be completed. [OK]\n", play.Look());
		Assert.True(NativeAlert.Press("OK"));
		Assert.Contains("button Buy_Button", play.Look());

		// Start restarts the session from the saved data, which shows that the failed purchase
		// stored nothing.
		play.Start();
		play.Tap("NavRight_Button");
		play.Wait(1);
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", play.Look());
		Assert.Contains("button Buy_Button", play.Look());
	}

	// M5
	[Fact]
	public void M5_RestorePurchasesOnIPhoneFindsNothingAndShowsTheRestoreAlert()
	{
		using Play play = new Play(RuntimePlatform.IPhonePlayer);
		play.Tap("Options_Button");
		play.Tap("RestorePurchases_Btn");
		Assert.Contains("[store] restore: nothing bought\n", play.Output);
		string look = play.Look();
		Assert.Contains("\nalert Purchases restored: Your purchases have been restored. [OK]\n", look);
		// After the restore, the options back button is gone and the character button is visible,
		// so the restore alert appears over the main menu.
		Assert.DoesNotContain("button Back_Btn", look);
		Assert.Contains("button ChooseCharacter_Button", look);
	}

	// M6
	[Fact]
	public void M6_OptionsTogglesPauseAndResumeMusicAndAreReadBackAtTheNextStart()
	{
		using Play play = new Play();
		play.Tap("Options_Button");
		string look = play.Look();
		Assert.Contains("toggle Music_Toggle (Music): on\n", look);
		Assert.Contains("toggle SFX_Toggle (Sound): on\n", look);
		Assert.Contains("toggle Tutorial_Toggle (Tutorial): on\n", look);
		Assert.DoesNotContain("Vibration_Toggle", look);
		Assert.DoesNotContain("RestorePurchases_Btn", look);

		// Clear empties Output, so the regular expression below sees only the lines written by
		// these toggle taps.
		play.Clear();
		play.Tap("Music_Toggle");
		play.Tap("Music_Toggle");
		// The pattern requires a pause line followed later by a resume line, one for each of the
		// two taps, in that order.
		Assert.Matches("\\[music\\] pause\n(.|\n)*\\[music\\] resume\n", play.Output);
		play.Tap("Music_Toggle");
		play.Tap("SFX_Toggle");
		play.Tap("Tutorial_Toggle");
		// Turning tutorial off changes DataModule.tutorialIntroOn at once, before Back is pressed.
		Assert.False(DataModule.tutorialIntroOn);
		play.Tap("Back_Btn");

		// Music was tapped three times and ends off; after a restart both it and SFX read back as
		// off from the save.
		play.Start();
		play.Tap("Options_Button");
		look = play.Look();
		Assert.Contains("toggle Music_Toggle (Music): off\n", look);
		Assert.Contains("toggle SFX_Toggle (Sound): off\n", look);
	}

	// M7
	[Fact]
	public void M7_LanguageToggleSwapsTextsOnShowAndMakesAndUndoesRightToLeftAdjustments()
	{
		using Play play = new Play();
		play.Tap("Options_Button");
		Text title = MainMenu.Instance.menuTitleText;
		// Font size and height are captured in English first and serve as the baseline for the
		// right-to-left adjustment.
		int size = title.fontSize;
		float y = title.transform.localPosition.y;

		play.Tap("Language_Btn");
		string look = play.Look();
		// Both the options title and the main menu title are translated, so the switch updates
		// texts on pages that are not shown.
		Assert.Contains("text Title: الإعدادات\n", look);
		Assert.Contains("text Title: اختر عدّاءك\n", look);
		Assert.Contains("text MenuChoice: ميليرو اركض بشخصية\n", look);
		Assert.Contains("text Label: الموسيقى\n", look);
		Assert.Contains("toggle Language_Btn (Language): on\n", look);
		// Arabic scales the font by 1.2 and rounds it, and raises the title by 0.1 times the old
		// size; a size of 40 would become 48 with a lift of 4.
		Assert.Equal(Mathf.RoundToInt(size * 1.2f), title.fontSize);
		Assert.Equal(y + size * 0.1f, title.transform.localPosition.y, 3);

		play.Tap("Language_Btn");
		look = play.Look();
		Assert.Contains("text Title: OPTIONS\n", look);
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", look);
		Assert.Contains("text MenuChoice: RUN AS MELLERO\n", look);
		Assert.Contains("text Label: MUSIC\n", look);
		Assert.Contains("toggle Language_Btn (Language): off\n", look);
		// Switching back restores the exact size and the height, compared to three decimals.
		Assert.Equal(size, title.fontSize);
		Assert.Equal(y, title.transform.localPosition.y, 3);

		// A menu built again in Arabic starts adjusted; English brings its labels back.
		play.Tap("Language_Btn");
		play.Tap("Back_Btn");
		// Leaving for a run and returning through pause makes the menu scene be built again while
		// Arabic is still on.
		play.StartRun();
		play.Tap("Pause_Button");
		play.Tap("BackToMenu_Btn");
		// Until polls for up to one second until the menu scene is current again.
		Assert.True(play.Until(() => EngineLoop.CurrentScene == "MenuScene", 1));
		// The title is fetched again because the rebuilt menu holds new objects.
		title = MainMenu.Instance.menuTitleText;
		Assert.Equal(Mathf.RoundToInt(size * 1.2f), title.fontSize);
		Assert.Equal(y + size * 0.1f, title.transform.localPosition.y, 3);
		play.Tap("Options_Button");
		play.Tap("Language_Btn");
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", play.Look());
		Assert.Equal(size, title.fontSize);
		Assert.Equal(y, title.transform.localPosition.y, 3);
		// After switching to English, every Text in the scene is back at size 40, so no label is
		// left enlarged.
		Assert.All(Object.FindObjectsOfType<Text>(), label => Assert.Equal(40, label.fontSize));
	}

	// M8
	[Fact]
	public void M8_ClearDataAfterARunZeroesBestsFruitAndPlaysTurnsTutorialOnAndLocksAchievements()
	{
		using Play play = new Play();
		play.Tap("Options_Button");
		// Tutorial is turned off here so the test can see Clear Data turn it back on.
		play.Tap("Tutorial_Toggle");
		play.Tap("Back_Btn");
		play.StartRun();
		// The loop waits one second at a time, up to 60 times, until a No_Button appears in the
		// run.
		for (int i = 0; i < 60 && !play.Look().Contains("button No_Button"); i++)
			play.Wait(1);
		play.Tap("No_Button");
		// This loop waits up to ten seconds in half-second steps for the main menu button.
		for (int i = 0; i < 20 && !play.Look().Contains("button MainMenu_Btn"); i++)
			play.Wait(0.5f);
		play.Tap("MainMenu_Btn");
		play.Wait(0.5f);
		play.Tap("ChooseCharacter_Button");
		Assert.Matches("text HighDistance: [1-9][0-9]*m\n", play.Look());
		// The run must leave some apples, exactly one play and at least one unlocked achievement,
		// so that the clear below has data to reset.
		Assert.True(DataModule.totalApples > 0 && DataModule.numPlays == 1 && DataModule.achievements.Any(achievement => achievement.unlocked));

		play.Tap("Options_Button");
		play.Tap("ClearData_Btn");
		play.Tap("Back_Btn");
		play.Tap("Options_Button");
		Assert.Contains("toggle Tutorial_Toggle (Tutorial): on\n", play.Look());
		Assert.True(DataModule.achievements.All(achievement => !achievement.unlocked));
		JObject saved = Saved(play);
		// Each of these saved counters must be written as zero, not removed, because the cast to
		// int needs the key to be present.
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { "highDistanceTag", "highScoreTag", "lastDistanceTag", "totalApplesTag", "numPlaysTag" }.Select(key => (int)saved[key]));
		Assert.DoesNotContain(true, saved["achievementLocksTag"].Values<bool>());

		play.Start();
		// After a restart the cleared values load from the save as zeros, so the clear was written
		// to disk.
		Assert.True(DataModule.totalApples == 0 && DataModule.numPlays == 0 && DataModule.achievements.All(achievement => !achievement.unlocked));
		play.Tap("ChooseCharacter_Button");
		Assert.Contains("text HighDistance: 0m\n", play.Look());
	}

	// M9
	[Fact]
	public void M9_VideosButtonOpensItsAddress()
	{
		using Play play = new Play();
		play.Tap("YouTube_Btn");
		Assert.Contains("[url] http://www.kidsvideos.example/ar/videos\n", play.Output);
		// Pressing the videos button logs both the address that was opened and an analytics event.
		Assert.Contains("[analytics] YouTube_Button_Pressed", play.Output);
	}

	// M10
	[Fact]
	public void M10_RunShowsLoadingPercentThenTheGameWithTheChosenLevelAndCharacter()
	{
		using Play play = new Play();
		play.Tap("ChooseCharacter_Button");
		play.Tap("ChooseLevel_Button");
		// The loading percentage is shown while the current scene is still the menu, so the game
		// scene loads in the background.
		Assert.Matches("text LoadingText: LOADING [0-9]+%\n", play.Look());
		Assert.Equal("MenuScene", EngineLoop.CurrentScene);
		// The result of Until is not checked here; the scene assertion below fails if 0.2 seconds
		// was not enough.
		play.Until(() => EngineLoop.CurrentScene == "GameScene", 0.2f);
		// The first look at the game scene shows it as its scripts' Start set it up.
		string look = play.Look();
		Assert.Equal("GameScene", EngineLoop.CurrentScene);
		// Without any browsing, the first level and the first character are the ones passed to the
		// game.
		Assert.Equal(LevelType.Candyland, DataModule.currentLevel.levelType);
		Assert.Equal(CharacterType.Mellero, DataModule.currentCharacter.characterType);
		Assert.Matches("animator CharacterSprite: mellero_", look);
		Assert.Contains("button Pause_Button", look);
		Assert.DoesNotContain("Cheat_", look);
		Assert.DoesNotContain("GAME OVER", look);
		Assert.DoesNotContain("toggle ", look);
	}

	// Rule: a paid purchase unlocks exactly the item bought, and it stays bought after a restart.
	[Fact]
	public void Rule_APaidPurchaseUnlocksExactlyThatItemAndIsKept()
	{
		using Play play = new Play();
		play.Tap("NavRight_Button");
		play.Wait(1);
		play.Tap("Buy_Button");
		Assert.True(NativeAlert.Press("OK"));
		// PayFor marks this product as paid, so the next buy succeeds where the first attempt
		// failed.
		PhoneStore.PayFor("character_obaid");
		play.Tap("Buy_Button");
		Assert.Null(NativeAlert.Title);
		Assert.Contains("button ChooseCharacter_Button", play.Look());
		// The Desert level stays locked, showing that buying the character unlocked only that
		// character.
		Assert.Equal(LevelState.Locked, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);

		play.Start();
		play.Tap("NavRight_Button");
		play.Wait(1);
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", play.Look());
		Assert.Contains("button ChooseCharacter_Button", play.Look());
		// After a restart the bought character reads back as Available, while the level states
		// remain unchanged.
		Assert.Equal(new[] { CharacterState.Available, CharacterState.Available, CharacterState.ComingSoon }, DataModule.characterMetas.Select(meta => meta.characterState));
		Assert.Equal(new[] { LevelState.Available, LevelState.Locked, LevelState.ComingSoon }, DataModule.levelMetas.Select(meta => meta.levelState));
	}

	// Rule: level and character states come from their data; a coming-soon level does not unlock; the unlock text shows
	// on Candyland only.
	[Fact]
	public void Rule_StatesComeFromDataAndTheUnlockTextShowsOnCandylandOnly()
	{
		using Play play = new Play();
		Assert.Equal(new[] { LevelState.Available, LevelState.Locked, LevelState.ComingSoon }, DataModule.levelMetas.Select(meta => meta.levelState));
		Assert.Equal(new[] { CharacterState.Available, CharacterState.Locked, CharacterState.ComingSoon }, DataModule.characterMetas.Select(meta => meta.characterState));
		// Asking to unlock a coming-soon level leaves it coming soon.
		DataModule.Instance().UnlockLevelOfType(LevelType.InSpace);
		Assert.Equal(LevelState.ComingSoon, DataModule.Instance().GetMetaForLevelType(LevelType.InSpace).levelState);

		play.Tap("ChooseCharacter_Button");
		Assert.Contains("text Unlock: Run <color=#ff0000ff>3000m</color> to unlock the next level\n", play.Look());
		play.Tap("NavRight_Button");
		play.Wait(1);
		// The unlock hint is absent on the next level, Desert.
		Assert.DoesNotContain("text Unlock:", play.Look());
	}

	// Rule: Candyland keeps its records under the unprefixed keys, Desert under "Desert_" keys, each read back on a restart.
	[Fact]
	public void Rule_EachLevelKeepsItsRecordsUnderItsOwnSaveKeys()
	{
		using Play play = new Play();
		LevelMeta candyland = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		LevelMeta desert = DataModule.Instance().GetMetaForLevelType(LevelType.Desert);
		// The New... setters write to the save file at once, since Saved reads it straight after
		// with no explicit save call.
		candyland.NewHighScore(654);
		candyland.NewHighDistance(321);
		candyland.NewLastDistance(300);
		desert.NewHighScore(67);
		desert.NewHighDistance(45);
		desert.NewLastDistance(40);
		JObject saved = Saved(play);
		string[] keys = { "highScoreTag", "highDistanceTag", "lastDistanceTag" };
		Assert.Equal(new[] { 654, 321, 300 }, keys.Select(key => (int)saved[key]));
		Assert.Equal(new[] { 67, 45, 40 }, keys.Select(key => (int)saved["Desert_" + key]));
		// Candyland uses no "Candyland_" prefix, so only the unprefixed keys hold its records.
		Assert.Null(saved["Candyland_highScoreTag"]);

		play.Start();
		candyland = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		desert = DataModule.Instance().GetMetaForLevelType(LevelType.Desert);
		Assert.Equal(new[] { 654, 321, 300, 67, 45, 40 }, new[] { candyland.highscore, candyland.highDistance, candyland.lastDistance, desert.highscore, desert.highDistance, desert.lastDistance });
		play.Tap("ChooseCharacter_Button");
		// After the restart, each level's page shows its own best distance: 321 for Candyland and
		// 45 for Desert.
		Assert.Contains("text HighDistance: 321m\n", play.Look());
		play.Tap("NavRight_Button");
		play.Wait(1);
		Assert.Contains("text HighDistance: 45m\n", play.Look());
	}
}
