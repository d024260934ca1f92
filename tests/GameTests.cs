// The game scene's jobs played through the host's session, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
	static GameManager Manager { get { return GameManager.Instance; } }

	static void TutorialOff(Play play)
	{
		play.Tap("Options_Button");
		play.Tap("Tutorial_Toggle");
		play.Tap("Back_Btn");
	}

	// A run started with the tutorial turned off, as a player does it.
	static Play RunWithoutTutorial()
	{
		Play play = new Play();
		TutorialOff(play);
		play.StartRun();
		return play;
	}

	// Such a run, past the start sequence.
	static Play NormalRun()
	{
		Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.gameState == GameState.Normal, 5));
		return play;
	}

	static bool Showing(string screen)
	{
		GameObject screenObject = GameObject.Find(screen);
		return screenObject != null && screenObject.activeInHierarchy;
	}

	// The results buttons have slid in.
	static bool ResultsButtonsIn()
	{
		return MenuManager.Instance.resultsScreenHolder.buttonHolder.localPosition.y > 36;
	}

	// A player's run: stomps on the minions he sees coming (jump), gets up at once from a face plant (getUp).
	static void Run(Play play, Func<bool> stop, bool jump = true, bool getUp = true, float seconds = 400)
	{
		HashSet<GameObject> seen = new HashSet<GameObject>();
		for (int frame = 0; frame < seconds * 60 && !stop() && Manager.gameState != GameState.GameOver; frame++)
		{
			PlayerMover player = Manager.playerMover;
			if (getUp && player.currentAction == PlayerAction.FacePlanting)
			{
				play.Press();
				continue;
			}
			GameObject minion = !jump || !player.GetComponent<CharacterController>().isGrounded ? null
				: GameObject.FindGameObjectsWithTag("Enemy").FirstOrDefault(enemy => !seen.Contains(enemy)
				&& enemy.transform.position.x > player.transform.position.x && enemy.transform.position.x - player.transform.position.x < Manager.gameSpeed * 0.8f
				&& Math.Abs(enemy.transform.position.y - player.transform.position.y) < 150);
			if (minion != null)
			{
				seen.Add(minion);
				play.Press();
			}
			else
				play.Wait(1 / 60f);
		}
	}

	// Puts one of the game's pick-ups on the ground platform he is running on, in his path.
	static GameObject PlaceAhead(Play play, GameObject prefab)
	{
		for (int i = 0; i < 60 * 20; i++, play.Wait(1 / 60f))
		{
			PlayerMover player = Manager.playerMover;
			float x = player.transform.position.x;
			Platform ground = UnityEngine.Object.FindObjectsOfType<Platform>().FirstOrDefault(platform => platform.myType == PlatformType.Normal
				&& platform.transform.position.x < x && x + 700 < platform.transform.position.x + platform.myWidth);
			if (ground == null || player.currentAction != PlayerAction.Running || player.transform.position.y > -270)
				continue;
			GameObject item = UnityEngine.Object.Instantiate(prefab);
			item.transform.parent = ground.objectHolder;
			item.transform.position = new Vector3(x + 500, ground.transform.position.y + ground.myHeight + 70, 0);
			return item;
		}
		throw new InvalidOperationException("no ground ahead");
	}

	static bool PickedUp(Play play, GameObject item)
	{
		return play.Until(() => item == null || !item.activeInHierarchy, 5);
	}

	static void ToContinueScreen(Play play)
	{
		Assert.True(play.Until(() => Showing("ContinueGame"), 400), Manager.gameState + " at " + Manager.distance + "\n" + play.Look());
	}

	static void ToResults(Play play)
	{
		ToContinueScreen(play);
		play.Tap("No_Button");
		Assert.True(play.Until(() => Showing("ResultsMenu") && ResultsButtonsIn(), 10), play.Look());
	}

	static void BuyDesert(Play play)
	{
		play.Tap("ChooseCharacter_Button");
		play.Tap("NavRight_Button");
		play.Wait(1);
		PhoneStore.PayFor("level_desert");
		play.Tap("Buy_Button");
		Assert.True(NativeAlert.Press("OK"));
		play.Tap("Buy_Button");
		play.Wait(0.5f);
	}

	// G1: run in, the monster comes and goes with a speed boost, then the HUD runs.
	[Fact]
	public void G1_StartSequenceThenTheHudRuns()
	{
		using Play play = RunWithoutTutorial();
		Assert.Equal(GameState.Beginning, Manager.gameState);
		Assert.Contains("text Distance: 0m", play.Look());
		Assert.True(play.Until(() => Manager.monsterMover.myState == MonsterState.StartSequenceApproaching, 3));
		Assert.True(Manager.gameHUD.introTextImages[0].activeSelf);
		Assert.Matches(@"\[sound\] Candyland monster \d", play.Output);
		Assert.True(play.Until(() => Manager.monsterMover.myState == MonsterState.StartSequenceRetreating, 3));
		Assert.True(Manager.playerMover.speedBoostOn);
		Assert.True(Manager.gameSpeed >= 1500);
		Assert.True(play.Until(() => Manager.gameState == GameState.Normal, 3));
		Assert.Equal(MonsterState.Still, Manager.monsterMover.myState);
		Assert.False(Manager.playerMover.speedBoostOn);
		System.Threading.Thread.Sleep(300);
		play.Wait(2);
		string look = play.Look();
		Assert.Matches(@"text Distance: [1-9]\d*m", look);
		Assert.Matches(@"text Timer: 00:00\.[1-9]", look);
		Assert.Contains("text Fruit: 0", look);
		foreach (string hud in new[] { "DistanceHUD", "PowerHUD", "FruitHUD", "PauseHUD" })
			Assert.Contains("animator " + hud + ": Lower", look);
		Assert.Equal(1, Manager.gameHUD.powerMeterBars.Count(bar => bar.activeSelf));
	}

	// G2: ground, lakes that bounce, floaters passed from below and stood on, speed growing; Desert gaps swallow him.
	[Fact]
	public void G2_PlatformsStreamWithLakesFloatersAndDesertGaps()
	{
		using Play play = NormalRun();
		float startSpeed = Manager.gameSpeed;
		Assert.True(play.Until(() => play.Output.Contains("[sound] Candyland Minion_Obstacle Bounce 4"), 20), "no lake bounce");
		Assert.True(play.Until(() => Manager.playerMover.transform.position.y > -100, 1));
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.Running, 3));
		// A floater made solid ahead of him (as its trigger above does) turns passable as he runs under it, so a press
		// jumps up through it and he stands on it.
		Func<Platform> ahead = () => UnityEngine.Object.FindObjectsOfType<Platform>().FirstOrDefault(platform => platform.name.Contains("level2floater")
			&& platform.myWidth >= 1400 && platform.transform.position.x > Manager.playerMover.transform.position.x + 300);
		Assert.True(play.Until(() => Manager.playerMover.transform.position.y < -270 && ahead() != null, 20), "no floater ahead");
		Platform floater = ahead();
		floater.ActivateFloater(true);
		Assert.True(play.Until(() => Manager.playerMover.transform.position.x > floater.transform.position.x + 100, 10));
		Assert.True(Manager.playerMover.transform.position.y < -270);
		Assert.Equal(LayerMask.NameToLayer("IgnorePlatform"), floater.normalCubeCollider.gameObject.layer);
		play.Press();
		Assert.True(play.Until(() => Manager.playerMover.transform.position.y > 250, 1));
		Assert.Equal(LayerMask.NameToLayer("Default"), floater.normalCubeCollider.gameObject.layer);
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.InRange(Manager.playerMover.transform.position.y, 200, 240);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Platform>(), platform => platform.transform.position.x > Manager.playerMover.transform.position.x + 1920);
		Assert.True(Manager.gameSpeed > startSpeed + 30);

		using Play desert = new Play();
		TutorialOff(desert);
		BuyDesert(desert);
		desert.Tap("ChooseLevel_Button");
		desert.Wait(0.2f);
		Assert.True(desert.Until(() => Manager.gameState == GameState.GameOver, 60));
		Assert.Contains("FALL IN GAP!", desert.Output);
		Assert.Contains("GameOver! Reason:DownHole", desert.Output);
	}

	// G3: press jumps, again in the air double-jumps, holding while falling glides, release lands.
	[Fact]
	public void G3_JumpDoubleJumpGlideLand()
	{
		using Play play = NormalRun();
		play.Clear();
		play.Press();
		Assert.Contains("mellero_jump", play.Look());
		play.Wait(0.15f);
		play.Game.Down(new Vector2(960, 540));
		Assert.Equal(2, Regex.Matches(play.Output, @"\[sound\] Mellero Run jump").Count);
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.Gliding, 2));
		Assert.Contains("mellero_glide", play.Look());
		float y = Manager.playerMover.transform.position.y;
		play.Wait(0.2f);
		Assert.InRange(y - Manager.playerMover.transform.position.y, 25, 35);
		play.Game.Up();
		play.Wait(1 / 60f);
		Assert.Contains("mellero_land", play.Look());
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.Contains("mellero_run", play.Look());
	}

	// G4: fruit counts on the HUD and fills power; under x2 each fruit counts two; full power (five bars) starts the power
	// slide, which leaves at most 20 power and a grace period.
	[Fact]
	public void G4_FruitCountsFillsPowerAndFullPowerSlides()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.numApples > 0, 30));
		Assert.Contains("text Fruit: " + Manager.numApples, play.Look());
		Assert.Equal(20 + 1.35f * Manager.numApples, Manager.power, 2);
		Run(play, () => Manager.playerMover.currentPowerUp == PowerUp.PowerSlide);
		Assert.Equal(100, Manager.power);
		Assert.Equal(5, Manager.gameHUD.powerMeterBars.Count(bar => bar.activeSelf));
		Assert.Contains("mellero_powerslide", play.Look());
		Assert.Contains("[sound] Candyland Powerup_Bonus 2", play.Output);
		Assert.True(play.Until(() => Manager.playerMover.currentPowerUp == PowerUp.None, 6));
		Assert.InRange(Manager.power, 0, 20);
		Assert.True(Manager.gracePeriodTimer > 0);
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.multiplierPickupPrefab)));
		Assert.True(Manager.gameHUD.x2Indicator.gameObject.activeSelf);
		int before = Manager.numApples;
		float power = Manager.power;
		Run(play, () => Manager.numApples != before, seconds: 30);
		Assert.Equal(2, Manager.numApples - before);
		Assert.Equal(power + 1.35f, Manager.power, 2);
	}

	// G5: landing on a minion kills it with a bounce and a smack down; a side hit face-plants him, costs power, three
	// presses get him up with a speed boost; power below zero ends the game.
	[Fact]
	public void G5_MinionsStompOrFacePlant()
	{
		using Play play = RunWithoutTutorial();
		Run(play, () => Manager.playerMover.onMinionBounceRun > 0);
		Assert.Contains("[sound] Mellero Run minion hit_bad", play.Output);
		Assert.Contains("queuing achievement Stomper", play.Output);
		Assert.True(play.Until(() => play.Look().Contains("SmackDownFlash:  On=on"), 3));
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		float power = Manager.power;
		Assert.Contains("text Tap: TAP!", play.Look());
		play.Press();
		play.Press();
		Assert.Equal(PlayerAction.FacePlanting, Manager.playerMover.currentAction);
		play.Press();
		Assert.Equal(PlayerAction.Running, Manager.playerMover.currentAction);
		Assert.True(Manager.playerMover.speedBoostOn);
		// Side hits that take the power below zero end the game; a player caught up by the monster first starts again.
		for (int run = 0; run < 4 && Manager.gameState != GameState.GameOver; run++)
		{
			Run(play, () => Manager.dieTimer < 3, jump: false);
			if (Manager.gameState != GameState.GameOver)
			{
				play.Tap("Pause_Button");
				play.Tap("Restart_Btn");
			}
		}
		Assert.Contains("GameOver! Reason:NoPower", play.Output);
	}

	// G6: bubble, magnet, x2 and dates picked up by running into them; dates are kept, at most three.
	[Fact]
	public void G6_PowerUpsPickedUpInThePath()
	{
		using Play play = NormalRun();
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.bubblePickupPrefab)));
		Assert.Contains("Bubble:  On=on", play.Look());
		Assert.True(play.Until(() => Manager.playerMover.currentPowerUp == PowerUp.None, 6));
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.magnetPickupPrefab)));
		Assert.Contains("Magnet:  On=on", play.Look());
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.multiplierPickupPrefab)));
		Assert.True(Manager.gameHUD.x2Indicator.gameObject.activeSelf);
		for (int i = 0; i < 4; i++)
			Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.megaDatePickupPrefab)));
		Assert.Contains("text Dates: 3", play.Look());
		play.Start();
		Assert.Equal(3, DataModule.megaDates);
	}

	// G7: falling behind brings the monster in with shaking, roars and vibration; it catches him: game over.
	[Fact]
	public void G7_MonsterClosesInAndCatches()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		play.Clear();
		float gap = Manager.playerMover.transform.position.x - Manager.monsterMover.transform.position.x;
		Assert.True(play.Until(() => Manager.monsterMover.myState == MonsterState.Approaching, 10));
		play.Wait(0.5f);
		Assert.True(Manager.playerMover.transform.position.x - Manager.monsterMover.transform.position.x < gap - 100);
		Assert.True(play.Until(() => Manager.gameState == GameState.GameOver, 10));
		Assert.Matches(@"\[sound\] Candyland monster \d", play.Output);
		Assert.Contains("[vibrate]", play.Output);
		Assert.Contains("GameOver! Reason:MonsterCatch", play.Output);
		Assert.Contains("text GameOver: GAME OVER", play.Look());
	}

	// G8: the next run shows the best-distance marker there; landing on it bounces him with a speed boost.
	[Fact]
	public void G8_BestDistanceMarkerBoosts()
	{
		using Play play = RunWithoutTutorial();
		ToResults(play);
		int best = Manager.distance;
		play.Tap("Restart_Btn");
		HighDistanceMarker marker = Manager.platformGenerator.highDistanceMarker;
		Run(play, () => marker.gameObject.activeSelf);
		Assert.Contains("text YourBest: " + best + "m", play.Look());
		Assert.Contains("text Title: YOUR BEST", play.Look());
		Run(play, () => marker.transform.position.x - Manager.playerMover.transform.position.x < Manager.gameSpeed * 0.75f);
		play.Press();
		Assert.True(play.Until(() => Manager.playerMover.speedBoostOn, 2));
		Assert.Equal(PlayerAction.Bouncing, Manager.playerMover.currentAction);
	}

	// G9: the intro tutorial's cards in order, untaught moves blocked, then the run counts from zero; the face-plant card
	// pauses until Close.
	[Fact]
	public void G9_IntroTutorial()
	{
		using Play play = new Play();
		play.StartRun();
		Assert.True(DataModule.tutorialIntroOn);
		List<string> cards = new List<string>();
		Func<string> card = () => { Match match = Regex.Match(play.Look(), "text Instructions: (.*)"); return match.Success ? match.Groups[1].Value : null; };
		for (int i = 0; i < 60 * 90 && DataModule.tutorialIntroOn; i++)
		{
			string text = card();
			if (text != null && (cards.Count == 0 || cards.Last() != text))
				cards.Add(text);
			TutorialStage stage = DataModule.currentTutorialStage;
			if (stage == TutorialStage.FirstJump || stage == TutorialStage.FillPowerMeter)
				play.Press();
			else if (stage == TutorialStage.DoubleJump || stage == TutorialStage.DoubleJumpAndGlide)
			{
				play.Press();
				play.Wait(0.15f);
				play.Game.Down(new Vector2(960, 540));
				play.Wait(stage == TutorialStage.DoubleJump ? 0.1f : 0.8f);
				play.Game.Up();
			}
			else if (stage == TutorialStage.JumpAndGlide)
			{
				play.Game.Down(new Vector2(960, 540));
				play.Wait(0.8f);
				play.Game.Up();
			}
			play.Until(() => Manager.playerMover.currentAction == PlayerAction.Running, 2);
			play.Wait(0.1f);
		}
		Assert.False(DataModule.tutorialIntroOn);
		Assert.Equal(new[] { "Tap to jump!", "Tap again in the air to double jump!", "Jump, then hold to glide!", "Double jump, then hold to glide!",
			"Collect fruit to fill your power meter!", "Stomp on the minions or jump over them!" }, cards);
		play.Wait(0.1f);
		Assert.InRange(Manager.distance, 0, 3);
		Assert.True(play.Until(() => Manager.gameState == GameState.Paused, 90), play.Look());
		Assert.Contains("text Instructions: Ouch! Tap 3 times to get back up!", play.Look());
		int distance = Manager.distance;
		play.Wait(1);
		Assert.Equal(distance, Manager.distance);
		play.Tap("TutorialClose_Button");
		Assert.Equal(GameState.Normal, Manager.gameState);
	}

	// G10: achievements earned in play show one after another and stay unlocked after a restart.
	[Fact]
	public void G10_AchievementsShowInTurnAndStayUnlocked()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.distance >= 101, 30));
		Assert.Contains("text AchievementText: Achievement earned: 'Run 100m'", play.Look());
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.multiplierPickupPrefab)));
		Assert.True(play.Until(() => play.Look().Contains("text AchievementText: Achievement earned: 'Double Up'"), 4));
		Assert.True(play.Output.IndexOf("showing achievement Run 100m") < play.Output.IndexOf("showing achievement Double Up"));
		play.Start();
		Assert.True(DataModule.achievements[0].unlocked);
		Assert.True(DataModule.achievements[28].unlocked);
		Assert.False(DataModule.achievements[1].unlocked);
	}

	// G11: pause freezes the run and shows the menu with its toggles; Resume, Restart and Main menu.
	[Fact]
	public void G11_PauseResumeRestartMainMenu()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.distance > 50, 20));
		play.Tap("Pause_Button");
		string look = play.Look();
		Assert.Contains("text Title: PAUSED", look);
		Assert.Contains("toggle Music_Toggle", look);
		Assert.Contains("[music] pause", play.Output);
		int distance = Manager.distance;
		play.Wait(1);
		Assert.Equal(distance, Manager.distance);
		play.Tap("Resume_Btn");
		play.Wait(0.5f);
		Assert.True(Manager.distance > distance);
		Assert.DoesNotContain("PAUSED", play.Look());
		play.Tap("Pause_Button");
		play.Tap("Restart_Btn");
		Assert.Equal(GameState.Beginning, Manager.gameState);
		Assert.Contains("text Distance: 0m", play.Look());
		play.Tap("Pause_Button");
		play.Tap("BackToMenu_Btn");
		Assert.True(play.Until(() => EngineLoop.CurrentScene == "MenuScene", 5));
	}

	// G12: at game over, continuing for a date keeps the distance; fruit he cannot afford does nothing; No goes on to results.
	[Fact]
	public void G12_ContinueForADateKeepsTheDistanceUnaffordableFruitDoesNot()
	{
		using Play play = NormalRun();
		Assert.True(PickedUp(play, PlaceAhead(play, Manager.platformGenerator.megaDatePickupPrefab)));
		ToContinueScreen(play);
		int distance = Manager.distance;
		Assert.Contains("text DateCount: 1", play.Look());
		play.Tap("UseDate_Button");
		Assert.True(play.Until(() => Manager.gameState == GameState.Normal, 3));
		Assert.Equal(0, DataModule.megaDates);
		play.Wait(0.5f);
		Assert.InRange(Manager.distance, distance, distance + 10);
		ToContinueScreen(play);
		Assert.True(DataModule.totalApples < Mathf.RoundToInt(Manager.distance * 0.33f));
		play.Tap("UseFruit_Button");
		play.Wait(1);
		Assert.True(Showing("ContinueGame"));
		Assert.Equal(GameState.GameOver, Manager.gameState);
		play.Tap("No_Button");
		Assert.True(play.Until(() => Showing("ResultsMenu"), 2));
		Assert.False(Showing("ContinueGame"));
	}

	// G13: a run past 3000 m in Candyland: results count up with new bests marked, Desert unlocks (unlock screen, then
	// back), the buttons slide up.
	[Fact]
	public void G13_ResultsCountUpAndTheRunUnlocksDesert()
	{
		using Play play = RunWithoutTutorial();
		Run(play, () => Manager.distance > 3000);
		Assert.True(Manager.distance > 3000, "died at " + Manager.distance);
		ToContinueScreen(play);
		int distance = Manager.distance;
		play.Tap("No_Button");
		play.Wait(1.2f);
		int shown = int.Parse(Regex.Match(play.Look(), @"text Distance: (\d+)\n").Groups[1].Value);
		Assert.InRange(shown, 1, distance - 1);
		Assert.True(play.Until(() => Showing("UnlockLevel"), 6));
		play.Wait(1.5f);
		string look = play.Look();
		Assert.Contains("text Congratulations: CONGRATULATIONS!", look);
		Assert.Contains("text LevelName: DESERT", look);
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
		Assert.True(play.Until(() => Showing("ResultsMenu") && ResultsButtonsIn(), 6));
		Assert.Contains("text BestDistance: " + distance + " !", play.Look());
		// Once the buttons' slide has ended, results of a run of 0 m end with the buttons too.
		play.Wait(1);
		MenuManager.Instance.SetupResultsMenu(0, 0, 0, 0, 0);
		MenuManager.Instance.ShowResultsMenu();
		Assert.True(play.Until(ResultsButtonsIn, 3));
		play.Start();
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
	}

	// G14, G15: Restart starts a new run, or first asks to rate when due (5 plays), where Yes opens the store page
	// and goes on to the new run; Main menu goes back.
	[Fact]
	public void G14_G15_RestartAsksRateUsWhenDueYesOpensTheStoreAndMainMenu()
	{
		using Play play = RunWithoutTutorial();
		for (int run = 1; run <= 5; run++)
		{
			ToResults(play);
			play.Tap("Restart_Btn");
			if (run < 5)
			{
				Assert.Equal(GameState.Beginning, Manager.gameState);
				Assert.Contains("text Distance: 0m", play.Look());
			}
		}
		Assert.Contains("button Yes_Button", play.Look());
		Assert.Equal(GameState.GameOver, Manager.gameState);
		play.Tap("Yes_Button");
		Assert.Contains("[url] market://details?id=com.example.app.runnergame", play.Output);
		Assert.False(DataModule.Instance().ShouldShowRateUs());
		Assert.False(Showing("RateUs"));
		Assert.Equal(GameState.Beginning, Manager.gameState);
		ToResults(play);
		play.Tap("MainMenu_Btn");
		Assert.True(play.Until(() => EngineLoop.CurrentScene == "MenuScene", 5));
	}

	// G16: Enter score signs in, submits the best score and shows the board.
	[Fact]
	public void G16_EnterScoreSubmitsTheBest()
	{
		using Play play = RunWithoutTutorial();
		ToResults(play);
		int best = DataModule.Instance().GetCurrentHighScore();
		play.Clear();
		play.Tap("EnterScore_Btn");
		play.Wait(0.5f);
		Assert.Contains("[play games] signed in as", play.Output);
		Assert.Contains("[play games] submitted " + best + " to YOUR_LEADERBOARD_ID", play.Output);
		Assert.Matches(@"\[play games\] leaderboard YOUR_LEADERBOARD_ID: 1\. .* " + best, play.Output);
	}

	// G17: the achievements screen: pages of six, next, previous, a badge's description, back to results.
	[Fact]
	public void G17_AchievementsScreenPages()
	{
		using Play play = RunWithoutTutorial();
		ToResults(play);
		play.Tap("Achievements_Btn");
		string look = play.Look();
		Assert.Equal(6, Regex.Matches(look, "button View_Btn").Count);
		Assert.Contains("text PageNum: PAGE 1 OF 5", look);
		Assert.Contains("text Description: Tap a badge to see how to earn it.", look);
		play.Tap("Next_Btn");
		Assert.Contains("text PageNum: PAGE 2 OF 5", play.Look());
		play.Tap("Prev_Btn");
		Assert.Contains("text PageNum: PAGE 1 OF 5", play.Look());
		play.Tap("AchBadge_Run 500m");
		Assert.Contains("text Description: Run 500m in one go.", play.Look());
		play.Tap("Back_Btn");
		Assert.True(Showing("ResultsMenu"));
		Assert.False(MenuManager.Instance.achievementScreenHolder.gameObject.activeSelf);
	}

	// G18: bests, last distance, fruit, plays, achievements and a bought level are kept for the next start.
	[Fact]
	public void G18_ProgressKeptBetweenStarts()
	{
		using Play play = new Play();
		TutorialOff(play);
		BuyDesert(play);
		play.Tap("NavLeft_Button");
		play.Wait(1);
		play.Tap("ChooseLevel_Button");
		play.Wait(0.2f);
		ToResults(play);
		int distance = Manager.distance, score = Manager.score, fruit = DataModule.totalApples;
		play.Start();
		LevelMeta candyland = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		Assert.Equal(distance, candyland.highDistance);
		Assert.Equal(distance, candyland.lastDistance);
		Assert.Equal(score, candyland.highscore);
		Assert.Equal(fruit, DataModule.totalApples);
		Assert.True(fruit > 0);
		Assert.Equal(1, DataModule.numPlays);
		Assert.True(DataModule.achievements[0].unlocked);
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
		Assert.False(DataModule.tutorialIntroOn);
		play.Tap("ChooseCharacter_Button");
		Assert.Contains("text HighDistance: " + distance + "m", play.Look());
	}

	// G19: game over sends the "gameover" analytics event with its parameters.
	[Fact]
	public void G19_GameOverAnalytics()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.gameState == GameState.GameOver, 60));
		Assert.Matches(@"\[analytics\] gameover \{distance=" + Manager.distance + ", score=" + Manager.score + @", time=[0-9.E-]+, totalFruit=0\}", play.Output);
	}

	// Rule: an achievement unlocks once, at its threshold or its enemy type; at most one unlocks per call, none in the
	// intro tutorial; unlocks are saved.
	[Fact]
	public void Rule_AchievementThresholdsAndOneUnlockPerCall()
	{
		using Play play = new Play();
		Achievement run = new Achievement("ACH_RUN_TITLE", "ACH_RUN_TEXT", "distance_blank", AchievementType.MetersRan, 500);
		Assert.False(run.Test(AchievementType.MetersRan, 499));
		Assert.False(run.Test(AchievementType.ApplesCollected, 600));
		Assert.True(run.Test(AchievementType.MetersRan, 500));
		Assert.False(run.Test(AchievementType.MetersRan, 600));
		Assert.True(new Achievement("ACH_MULTIPLIER_TITLE", "ACH_MULTIPLIER_TEXT", "x2", AchievementType.MultiplierAchieved).Test(AchievementType.MultiplierAchieved, -1));
		Achievement slide = new Achievement("ACH_POWERSLIDE_SPIDER_TITLE", "ACH_POWERSLIDE_SPIDER_TEXT", "spider", AchievementType.EnemyPowerSlide, EnemyType.Minion_Spider);
		Assert.False(slide.Test(AchievementType.EnemyPowerSlide, EnemyType.Minion_Normal));
		Assert.True(slide.Test(AchievementType.EnemyPowerSlide, EnemyType.Minion_Spider));
		DataModule data = DataModule.Instance();
		Assert.True(DataModule.tutorialIntroOn);
		Assert.Null(data.TestAchievementType(AchievementType.MetersRan, 1000));
		data.SetTutorialMode(false);
		Assert.Equal("Run 100m", data.TestAchievementType(AchievementType.MetersRan, 1000).title);
		Assert.Equal("Run 500m", data.TestAchievementType(AchievementType.MetersRan, 1000).title);
		Assert.Equal("Run 1km", data.TestAchievementType(AchievementType.MetersRan, 1000).title);
		Assert.Null(data.TestAchievementType(AchievementType.MetersRan, 1000));
		play.Start();
		Assert.True(DataModule.achievements[2].unlocked);
		Assert.False(DataModule.achievements[3].unlocked);
	}

	// Rule: in the intro tutorial only the taught moves work: on the first card a second press in the air and a hold
	// do nothing.
	[Fact]
	public void Rule_TutorialBlocksUntaughtMoves()
	{
		using Play play = new Play();
		play.StartRun();
		DataModule data = DataModule.Instance();
		Assert.True(play.Until(() => play.Look().Contains("text Instructions: Tap to jump!"), 10));
		Assert.Equal(TutorialStage.FirstJump, data.GetNextIntroTutorialStage());
		Assert.False(data.CheckTutorialProhibitsMove(TutorialStage.FirstJump));
		Assert.True(data.CheckTutorialProhibitsMove(TutorialStage.DoubleJump));
		Assert.True(data.CheckTutorialProhibitsMove(TutorialStage.JumpAndGlide));
		play.Clear();
		play.Press();
		play.Wait(0.15f);
		play.Game.Down(new Vector2(960, 540));
		play.Wait(0.6f);
		Assert.Single(Regex.Matches(play.Output, @"\[sound\] Mellero Run jump"));
		Assert.NotEqual(PlayerAction.Gliding, Manager.playerMover.currentAction);
		play.Game.Up();
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.Equal(1, DataModule.tutorials[0].numDone);
		data.SetTutorialMode(false);
		Assert.False(data.CheckTutorialProhibitsMove(TutorialStage.DoubleJump));
	}

	// Rule: the continue cost is a third of the distance, at least 20, shown on the continue screen.
	[Fact]
	public void Rule_ContinueCost()
	{
		using Play play = RunWithoutTutorial();
		ToContinueScreen(play);
		Assert.Contains("text Cost: " + Mathf.RoundToInt(Manager.distance * 0.33f), play.Look());
		foreach ((int distance, int cost) in new[] { (0, 20), (30, 20), (61, 20), (100, 33), (3000, 990) })
		{
			MenuManager.Instance.ShowContinueGame(distance);
			Assert.Equal("" + cost, MenuManager.Instance.continueGameScreenHolder.buyButtonFruitTextMesh.text);
		}
	}

	// Rule: once the fruit saved from earlier runs covers the cost, continuing for fruit spends the cost and keeps the
	// distance.
	[Fact]
	public void Rule_ContinueForFruitSpendsTheCostAndKeepsTheDistance()
	{
		using Play play = RunWithoutTutorial();
		for (int run = 0; run < 12; run++)
		{
			ToContinueScreen(play);
			int cost = int.Parse(Regex.Match(play.Look(), @"text Cost: (\d+)").Groups[1].Value);
			if (DataModule.totalApples >= cost)
			{
				int fruit = DataModule.totalApples, distance = Manager.distance;
				play.Tap("UseFruit_Button");
				Assert.True(play.Until(() => Manager.gameState == GameState.Normal, 3));
				Assert.Equal(fruit - cost, DataModule.totalApples);
				play.Wait(0.5f);
				Assert.InRange(Manager.distance, distance, distance + 10);
				return;
			}
			play.Tap("No_Button");
			Assert.True(play.Until(ResultsButtonsIn, 10));
			play.Tap("Restart_Btn");
			if (Showing("RateUs"))
				play.Tap("No_Button");
		}
		Assert.Fail("the fruit never covered the cost");
	}

	// Rule: the rate-us prompt is due at 5 plays; No asks again 5 plays later; Yes never again; kept over a restart.
	[Fact]
	public void Rule_RateUsTiming()
	{
		using Play play = new Play();
		play.StartRun();
		DataModule data = DataModule.Instance();
		for (int i = 0; i < 4; i++)
			data.FinishedGame(0, 0, 0);
		Assert.False(data.ShouldShowRateUs());
		data.FinishedGame(0, 0, 0);
		Assert.True(data.ShouldShowRateUs());
		data.FinishedRateUs(false);
		for (int i = 0; i < 4; i++)
			data.FinishedGame(0, 0, 0);
		Assert.False(data.ShouldShowRateUs());
		play.Start();
		play.StartRun();
		data = DataModule.Instance();
		data.FinishedGame(0, 0, 0);
		Assert.True(data.ShouldShowRateUs());
		data.FinishedRateUs(true);
		for (int i = 0; i < 10; i++)
			data.FinishedGame(0, 0, 0);
		Assert.False(data.ShouldShowRateUs());
		data.FinishedRateUs(false);
		Assert.False(data.ShouldShowRateUs());
	}

	// Rule: a face plant takes three presses, counted on the tap prompt, without jumping; a slow get-up gives no boost.
	[Fact]
	public void Rule_FacePlantTaps()
	{
		using Play play = RunWithoutTutorial();
		Assert.True(play.Until(() => Manager.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		Assert.Equal(0, Manager.gameHUD.tapSprites.Count(sprite => sprite.gameObject.activeSelf));
		play.Press();
		Assert.Equal(1, Manager.gameHUD.tapSprites.Count(sprite => sprite.gameObject.activeSelf));
		play.Press();
		Assert.Equal(2, Manager.gameHUD.tapSprites.Count(sprite => sprite.gameObject.activeSelf));
		Assert.Equal(-280, Manager.playerMover.transform.position.y, 1);
		System.Threading.Thread.Sleep(1100);
		play.Press();
		Assert.Equal(PlayerAction.Running, Manager.playerMover.currentAction);
		Assert.False(Manager.playerMover.speedBoostOn);
		play.Wait(0.5f);
		Assert.False(Manager.gameHUD.tapHolder.activeSelf);
	}
}
