// The menu scene's jobs played through the host's session, then the rules they rest on.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	static string Dot(int i) { return GameObject.Find("Dot_" + i).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name; }

	static JObject Saved(Play p) { return JObject.Parse(File.ReadAllText(Path.Combine(p.SaveDir, "GeneralData.txt"))); }

	// M1
	[Fact]
	public void M1_StartOpensOnCharacterSelectWithTitleRunAsPageDotAndMusic()
	{
		using var p = new Play();
		string look = p.Look();
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", look);
		Assert.Contains("text MenuChoice: RUN AS MELLERO\n", look);
		Assert.Contains("button ChooseCharacter_Button", look);
		Assert.DoesNotContain("button ChooseLevel_Button", look);
		Assert.Equal(new[] { "menu_indicator_on", "menu_indicator_off", "menu_indicator_off" }, new[] { Dot(0), Dot(1), Dot(2) });
		Assert.Contains("[music] play Candyland Main Music Comp Long 2\n", p.Output);
	}

	// M2
	[Fact]
	public void M2_BrowsingCharactersByArrowsOrDragShowsTheButtonOfTheirState()
	{
		using var p = new Play();
		p.Tap("NavRight_Button");
		p.Wait(1);
		string look = p.Look();
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", look);
		Assert.Contains("button Buy_Button", look);
		Assert.Contains("text Label: BUY\n", look);
		Assert.DoesNotContain("button ChooseCharacter_Button", look);
		Assert.Equal("menu_indicator_on", Dot(1));

		p.Tap("NavRight_Button");
		p.Wait(1);
		look = p.Look();
		Assert.Contains("text MenuChoice: RUN AS SHAMMA\n", look);
		Assert.Contains("button ComingSoon_Button", look);
		Assert.Contains("text Label: COMING SOON\n", look);
		Assert.DoesNotContain("button Buy_Button", look);

		p.Game.Down(new Vector2(600, 540));
		for (int x = 700; x <= 1300; x += 100)
			p.Game.Move(new Vector2(x, 540));
		p.Game.Up();
		p.Wait(2);
		look = p.Look();
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", look);
		Assert.Contains("button Buy_Button", look);
	}

	// M3
	[Fact]
	public void M3_ChoosingACharacterShowsLevelsWithNameBestUnlockAndButton()
	{
		using var p = new Play();
		p.Tap("ChooseCharacter_Button");
		string look = p.Look();
		Assert.Contains("text Title: CHOOSE YOUR ADVENTURE\n", look);
		Assert.Contains("text MenuChoice: CANDYLAND\n", look);
		Assert.Contains("text HighDistance: 0m\n", look);
		Assert.Contains("text Unlock: Run <color=#ff0000ff>3000m</color> to unlock the next level\n", look);
		Assert.Contains("button ChooseLevel_Button", look);
		Assert.Contains("text Label: RUN\n", look);
		Assert.DoesNotContain("button ChooseCharacter_Button", look);

		// A carousel that does not wrap stays on its first and last entries.
		LevelCarousel carousel = MainMenu.Instance.levelCarousel;
		carousel.isCircular = false;
		p.Tap("NavLeft_Button");
		p.Wait(1);
		Assert.Equal(0f, carousel.carouselTrans.localPosition.x);

		p.Tap("NavRight_Button");
		p.Wait(1);
		look = p.Look();
		Assert.Contains("text MenuChoice: DESERT\n", look);
		Assert.Contains("button Buy_Button", look);
		Assert.DoesNotContain("button ChooseLevel_Button", look);

		p.Tap("NavRight_Button");
		p.Wait(1);
		look = p.Look();
		Assert.Contains("text MenuChoice: SPACE\n", look);
		Assert.Contains("button ComingSoon_Button", look);
		Assert.DoesNotContain("button Buy_Button", look);
		p.Tap("NavRight_Button");
		p.Wait(1);
		Assert.Equal(-2 * carousel.entrySeperationDistance, carousel.carouselTrans.localPosition.x);
		Assert.Contains("text MenuChoice: SPACE\n", p.Look());
	}

	// M4
	[Fact]
	public void M4_BuyingALockedItemFailsUnpaidAndUnlocksNothing()
	{
		using var p = new Play();
		p.Tap("NavRight_Button");
		p.Wait(1);
		p.Tap("Buy_Button");
		Assert.Contains("\nalert Purchase failed: ", p.Look());
		Assert.True(NativeAlert.Press("OK"));
		Assert.Contains("#ALERTX: clicked button: OK\n", p.Output);
		Assert.DoesNotContain("\nalert ", p.Look());

		p.Tap("Buy_Button");
		Assert.Contains("[store] purchase character_obaid: payment not completed\n", p.Output);
		Assert.Contains("\nalert Purchase failed: The purchase could not be completed. [OK]\n", p.Look());
		Assert.True(NativeAlert.Press("OK"));
		Assert.Contains("button Buy_Button", p.Look());

		p.Start();
		p.Tap("NavRight_Button");
		p.Wait(1);
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", p.Look());
		Assert.Contains("button Buy_Button", p.Look());
	}

	// M5
	[Fact]
	public void M5_RestorePurchasesOnIPhoneFindsNothingAndShowsTheRestoreAlert()
	{
		using var p = new Play(RuntimePlatform.IPhonePlayer);
		p.Tap("Options_Button");
		p.Tap("RestorePurchases_Btn");
		Assert.Contains("[store] restore: nothing bought\n", p.Output);
		string look = p.Look();
		Assert.Contains("\nalert Purchases restored: Your purchases have been restored. [OK]\n", look);
		Assert.DoesNotContain("button Back_Btn", look);
		Assert.Contains("button ChooseCharacter_Button", look);
	}

	// M6
	[Fact]
	public void M6_OptionsTogglesPauseAndResumeMusicAndAreReadBackAtTheNextStart()
	{
		using var p = new Play();
		p.Tap("Options_Button");
		string look = p.Look();
		Assert.Contains("toggle Music_Toggle (Music): on\n", look);
		Assert.Contains("toggle SFX_Toggle (Sound): on\n", look);
		Assert.Contains("toggle Tutorial_Toggle (Tutorial): on\n", look);
		Assert.DoesNotContain("Vibration_Toggle", look);
		Assert.DoesNotContain("RestorePurchases_Btn", look);

		p.Clear();
		p.Tap("Music_Toggle");
		p.Tap("Music_Toggle");
		Assert.Matches("\\[music\\] pause\n(.|\n)*\\[music\\] resume\n", p.Output);
		p.Tap("Music_Toggle");
		p.Tap("SFX_Toggle");
		p.Tap("Tutorial_Toggle");
		Assert.False(DataModule.tutorialIntroOn);
		p.Tap("Back_Btn");

		p.Start();
		p.Tap("Options_Button");
		look = p.Look();
		Assert.Contains("toggle Music_Toggle (Music): off\n", look);
		Assert.Contains("toggle SFX_Toggle (Sound): off\n", look);
	}

	// M7
	[Fact]
	public void M7_LanguageToggleSwapsTextsOnShowAndMakesAndUndoesRightToLeftAdjustments()
	{
		using var p = new Play();
		p.Tap("Options_Button");
		Text title = MainMenu.Instance.menuTitleText;
		int size = title.fontSize;
		float y = title.transform.localPosition.y;

		p.Tap("Language_Btn");
		string look = p.Look();
		Assert.Contains("text Title: الإعدادات\n", look);
		Assert.Contains("text Title: اختر عدّاءك\n", look);
		Assert.Contains("text MenuChoice: ميليرو اركض بشخصية\n", look);
		Assert.Contains("text Label: الموسيقى\n", look);
		Assert.Contains("toggle Language_Btn (Language): on\n", look);
		Assert.Equal(Mathf.RoundToInt(size * 1.2f), title.fontSize);
		Assert.Equal(y + size * 0.1f, title.transform.localPosition.y, 3);

		p.Tap("Language_Btn");
		look = p.Look();
		Assert.Contains("text Title: OPTIONS\n", look);
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", look);
		Assert.Contains("text MenuChoice: RUN AS MELLERO\n", look);
		Assert.Contains("text Label: MUSIC\n", look);
		Assert.Contains("toggle Language_Btn (Language): off\n", look);
		Assert.Equal(size, title.fontSize);
		Assert.Equal(y, title.transform.localPosition.y, 3);

		// A menu built again in Arabic starts adjusted; English brings its labels back.
		p.Tap("Language_Btn");
		p.Tap("Back_Btn");
		p.StartRun();
		p.Tap("Pause_Button");
		p.Tap("BackToMenu_Btn");
		Assert.True(Until(p, () => EngineLoop.CurrentScene == "MenuScene", 1));
		title = MainMenu.Instance.menuTitleText;
		Assert.Equal(Mathf.RoundToInt(size * 1.2f), title.fontSize);
		Assert.Equal(y + size * 0.1f, title.transform.localPosition.y, 3);
		p.Tap("Options_Button");
		p.Tap("Language_Btn");
		Assert.Contains("text Title: CHOOSE YOUR RUNNER\n", p.Look());
		Assert.Equal(size, title.fontSize);
		Assert.Equal(y, title.transform.localPosition.y, 3);
		Assert.All(Object.FindObjectsOfType<Text>(), label => Assert.Equal(40, label.fontSize));
	}

	// M8
	[Fact]
	public void M8_ClearDataAfterARunZeroesBestsFruitAndPlaysTurnsTutorialOnAndLocksAchievements()
	{
		using var p = new Play();
		p.Tap("Options_Button");
		p.Tap("Tutorial_Toggle");
		p.Tap("Back_Btn");
		p.StartRun();
		for (int i = 0; i < 60 && !p.Look().Contains("button No_Button"); i++)
			p.Wait(1);
		p.Tap("No_Button");
		for (int i = 0; i < 20 && !p.Look().Contains("button MainMenu_Btn"); i++)
			p.Wait(0.5f);
		p.Tap("MainMenu_Btn");
		p.Wait(0.5f);
		p.Tap("ChooseCharacter_Button");
		Assert.Matches("text HighDistance: [1-9][0-9]*m\n", p.Look());
		Assert.True(DataModule.totalApples > 0 && DataModule.numPlays == 1 && DataModule.achievements.Any(a => a.unlocked));

		p.Tap("Options_Button");
		p.Tap("ClearData_Btn");
		p.Tap("Back_Btn");
		p.Tap("Options_Button");
		Assert.Contains("toggle Tutorial_Toggle (Tutorial): on\n", p.Look());
		Assert.True(DataModule.achievements.All(a => !a.unlocked));
		JObject saved = Saved(p);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { "highDistanceTag", "highScoreTag", "lastDistanceTag", "totalApplesTag", "numPlaysTag" }.Select(k => (int)saved[k]));
		Assert.DoesNotContain(true, saved["achievementLocksTag"].Values<bool>());

		p.Start();
		Assert.True(DataModule.totalApples == 0 && DataModule.numPlays == 0 && DataModule.achievements.All(a => !a.unlocked));
		p.Tap("ChooseCharacter_Button");
		Assert.Contains("text HighDistance: 0m\n", p.Look());
	}

	// M9
	[Fact]
	public void M9_VideosButtonOpensItsAddress()
	{
		using var p = new Play();
		p.Tap("YouTube_Btn");
		Assert.Contains("[url] http://www.kidsvideos.example/ar/videos\n", p.Output);
		Assert.Contains("[analytics] YouTube_Button_Pressed", p.Output);
	}

	// M10
	[Fact]
	public void M10_RunShowsLoadingPercentThenTheGameWithTheChosenLevelAndCharacter()
	{
		using var p = new Play();
		p.Tap("ChooseCharacter_Button");
		p.Tap("ChooseLevel_Button");
		Assert.Matches("text LoadingText: LOADING [0-9]+%\n", p.Look());
		Assert.Equal("MenuScene", EngineLoop.CurrentScene);
		Until(p, () => EngineLoop.CurrentScene == "GameScene", 0.2f);
		// The first look at the game scene shows it as its scripts' Start set it up.
		string look = p.Look();
		Assert.Equal("GameScene", EngineLoop.CurrentScene);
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
		using var p = new Play();
		p.Tap("NavRight_Button");
		p.Wait(1);
		p.Tap("Buy_Button");
		Assert.True(NativeAlert.Press("OK"));
		PhoneStore.PayFor("character_obaid");
		p.Tap("Buy_Button");
		Assert.Null(NativeAlert.Title);
		Assert.Contains("button ChooseCharacter_Button", p.Look());
		Assert.Equal(LevelState.Locked, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);

		p.Start();
		p.Tap("NavRight_Button");
		p.Wait(1);
		Assert.Contains("text MenuChoice: RUN AS OBAID\n", p.Look());
		Assert.Contains("button ChooseCharacter_Button", p.Look());
		Assert.Equal(new[] { CharacterState.Available, CharacterState.Available, CharacterState.ComingSoon }, DataModule.characterMetas.Select(m => m.characterState));
		Assert.Equal(new[] { LevelState.Available, LevelState.Locked, LevelState.ComingSoon }, DataModule.levelMetas.Select(m => m.levelState));
	}

	// Rule: level and character states come from their data; a coming-soon level does not unlock; the unlock text shows
	// on Candyland only.
	[Fact]
	public void Rule_StatesComeFromDataAndTheUnlockTextShowsOnCandylandOnly()
	{
		using var p = new Play();
		Assert.Equal(new[] { LevelState.Available, LevelState.Locked, LevelState.ComingSoon }, DataModule.levelMetas.Select(m => m.levelState));
		Assert.Equal(new[] { CharacterState.Available, CharacterState.Locked, CharacterState.ComingSoon }, DataModule.characterMetas.Select(m => m.characterState));
		DataModule.Instance().UnlockLevelOfType(LevelType.InSpace);
		Assert.Equal(LevelState.ComingSoon, DataModule.Instance().GetMetaForLevelType(LevelType.InSpace).levelState);

		p.Tap("ChooseCharacter_Button");
		Assert.Contains("text Unlock: Run <color=#ff0000ff>3000m</color> to unlock the next level\n", p.Look());
		p.Tap("NavRight_Button");
		p.Wait(1);
		Assert.DoesNotContain("text Unlock:", p.Look());
	}

	// Rule: Candyland keeps its records under the unprefixed keys, Desert under "Desert_" keys, each read back on a restart.
	[Fact]
	public void Rule_EachLevelKeepsItsRecordsUnderItsOwnSaveKeys()
	{
		using var p = new Play();
		LevelMeta candyland = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		LevelMeta desert = DataModule.Instance().GetMetaForLevelType(LevelType.Desert);
		candyland.NewHighScore(654);
		candyland.NewHighDistance(321);
		candyland.NewLastDistance(300);
		desert.NewHighScore(67);
		desert.NewHighDistance(45);
		desert.NewLastDistance(40);
		JObject saved = Saved(p);
		string[] keys = { "highScoreTag", "highDistanceTag", "lastDistanceTag" };
		Assert.Equal(new[] { 654, 321, 300 }, keys.Select(k => (int)saved[k]));
		Assert.Equal(new[] { 67, 45, 40 }, keys.Select(k => (int)saved["Desert_" + k]));
		Assert.Null(saved["Candyland_highScoreTag"]);

		p.Start();
		candyland = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		desert = DataModule.Instance().GetMetaForLevelType(LevelType.Desert);
		Assert.Equal(new[] { 654, 321, 300, 67, 45, 40 }, new[] { candyland.highscore, candyland.highDistance, candyland.lastDistance, desert.highscore, desert.highDistance, desert.lastDistance });
		p.Tap("ChooseCharacter_Button");
		Assert.Contains("text HighDistance: 321m\n", p.Look());
		p.Tap("NavRight_Button");
		p.Wait(1);
		Assert.Contains("text HighDistance: 45m\n", p.Look());
	}
}
