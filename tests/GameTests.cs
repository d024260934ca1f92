// The game scene's jobs played through the host's session, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	static GameManager Gm { get { return GameManager.Instance; } }

	static void TutorialOff(Play p)
	{
		p.Tap("Options_Button");
		p.Tap("Tutorial_Toggle");
		p.Tap("Back_Btn");
	}

	// A run started with the tutorial turned off, as a player does it.
	static Play RunWithoutTutorial()
	{
		Play p = new Play();
		TutorialOff(p);
		p.StartRun();
		return p;
	}

	// Such a run, past the start sequence.
	static Play NormalRun()
	{
		Play p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.gameState == GameState.Normal, 5));
		return p;
	}

	static bool Showing(string screen)
	{
		GameObject go = GameObject.Find(screen);
		return go != null && go.activeInHierarchy;
	}

	// A player's run: stomps on the minions he sees coming (jump), gets up at once from a face plant (getUp).
	static void Run(Play p, Func<bool> stop, bool jump = true, bool getUp = true, float seconds = 400)
	{
		var seen = new HashSet<GameObject>();
		for (int f = 0; f < seconds * 60 && !stop() && Gm.gameState != GameState.GameOver; f++)
		{
			PlayerMover pl = Gm.playerMover;
			if (getUp && pl.currentAction == PlayerAction.FacePlanting)
			{
				p.Press();
				continue;
			}
			GameObject minion = !jump ? null : GameObject.FindGameObjectsWithTag("Enemy").FirstOrDefault(e => !seen.Contains(e) && pl.GetComponent<CharacterController>().isGrounded
				&& e.transform.position.x > pl.transform.position.x && e.transform.position.x - pl.transform.position.x < Gm.gameSpeed * 0.8f
				&& Math.Abs(e.transform.position.y - pl.transform.position.y) < 150);
			if (minion != null)
			{
				seen.Add(minion);
				p.Press();
			}
			else
				p.Wait(1 / 60f);
		}
	}

	// Puts one of the game's pick-ups on the ground platform he is running on, in his path.
	static GameObject PlaceAhead(Play p, GameObject prefab)
	{
		for (int i = 0; i < 60 * 20; i++, p.Wait(1 / 60f))
		{
			PlayerMover pl = Gm.playerMover;
			float x = pl.transform.position.x;
			Platform ground = UnityEngine.Object.FindObjectsOfType<Platform>().FirstOrDefault(g => g.myType == PlatformType.Normal
				&& g.transform.position.x < x && x + 700 < g.transform.position.x + g.myWidth);
			if (ground == null || pl.currentAction != PlayerAction.Running || pl.transform.position.y > -270)
				continue;
			GameObject item = UnityEngine.Object.Instantiate(prefab);
			item.transform.parent = ground.objectHolder;
			item.transform.position = new Vector3(x + 500, ground.transform.position.y + ground.myHeight + 70, 0);
			return item;
		}
		throw new InvalidOperationException("no ground ahead");
	}

	static bool PickedUp(Play p, GameObject item)
	{
		return Until(p, () => item == null || !item.activeInHierarchy, 5);
	}

	static void ToContinueScreen(Play p)
	{
		Assert.True(Until(p, () => Showing("ContinueGame"), 400), Gm.gameState + " at " + Gm.distance + "\n" + p.Look());
	}

	static void ToResults(Play p)
	{
		ToContinueScreen(p);
		p.Tap("No_Button");
		Assert.True(Until(p, () => Showing("ResultsMenu") && MenuManager.Instance.resultsScreenHolder.buttonHolder.localPosition.y > 36, 10), p.Look());
	}

	static void BuyDesert(Play p)
	{
		p.Tap("ChooseCharacter_Button");
		p.Tap("NavRight_Button");
		p.Wait(1);
		PhoneStore.PayFor("level_desert");
		p.Tap("Buy_Button");
		Assert.True(NativeAlert.Press("OK"));
		p.Tap("Buy_Button");
		p.Wait(0.5f);
	}

	// G1: run in, the monster comes and goes with a speed boost, then the HUD runs.
	[Fact]
	public void G1_StartSequenceThenTheHudRuns()
	{
		using var p = RunWithoutTutorial();
		Assert.Equal(GameState.Beginning, Gm.gameState);
		Assert.Contains("text Distance: 0m", p.Look());
		Assert.True(Until(p, () => Gm.monsterMover.myState == MonsterState.StartSequenceApproaching, 3));
		Assert.True(Gm.gameHUD.introTextImages[0].activeSelf);
		Assert.Matches(@"\[sound\] Candyland monster \d", p.Output);
		Assert.True(Until(p, () => Gm.monsterMover.myState == MonsterState.StartSequenceRetreating, 3));
		Assert.True(Gm.playerMover.speedBoostOn);
		Assert.True(Gm.gameSpeed >= 1500);
		Assert.True(Until(p, () => Gm.gameState == GameState.Normal, 3));
		Assert.Equal(MonsterState.Still, Gm.monsterMover.myState);
		Assert.False(Gm.playerMover.speedBoostOn);
		System.Threading.Thread.Sleep(300);
		p.Wait(2);
		string look = p.Look();
		Assert.Matches(@"text Distance: [1-9]\d*m", look);
		Assert.Matches(@"text Timer: 00:00\.[1-9]", look);
		Assert.Contains("text Fruit: 0", look);
		foreach (string hud in new[] { "DistanceHUD", "PowerHUD", "FruitHUD", "PauseHUD" })
			Assert.Contains("animator " + hud + ": Lower", look);
		Assert.Equal(1, Gm.gameHUD.powerMeterBars.Count(b => b.activeSelf));
	}

	// G2: ground, lakes that bounce, floaters passed from below and stood on, speed growing; Desert gaps swallow him.
	[Fact]
	public void G2_PlatformsStreamWithLakesFloatersAndDesertGaps()
	{
		using var p = NormalRun();
		float startSpeed = Gm.gameSpeed;
		Assert.True(Until(p, () => p.Output.Contains("[sound] Candyland Minion_Obstacle Bounce 4"), 20), "no lake bounce");
		Assert.True(Until(p, () => Gm.playerMover.transform.position.y > -100, 1));
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.Running, 3));
		// A floater made solid ahead of him (as its trigger above does) turns passable as he runs under it, so a press
		// jumps up through it and he stands on it.
		Func<Platform> ahead = () => UnityEngine.Object.FindObjectsOfType<Platform>().FirstOrDefault(f => f.name.Contains("level2floater")
			&& f.myWidth >= 1400 && f.transform.position.x > Gm.playerMover.transform.position.x + 300);
		Assert.True(Until(p, () => Gm.playerMover.transform.position.y < -270 && ahead() != null, 20), "no floater ahead");
		Platform floater = ahead();
		floater.ActivateFloater(true);
		Assert.True(Until(p, () => Gm.playerMover.transform.position.x > floater.transform.position.x + 100, 10));
		Assert.True(Gm.playerMover.transform.position.y < -270);
		Assert.Equal(LayerMask.NameToLayer("IgnorePlatform"), floater.normalCubeCollider.gameObject.layer);
		p.Press();
		Assert.True(Until(p, () => Gm.playerMover.transform.position.y > 250, 1));
		Assert.Equal(LayerMask.NameToLayer("Default"), floater.normalCubeCollider.gameObject.layer);
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.InRange(Gm.playerMover.transform.position.y, 200, 240);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Platform>(), g => g.transform.position.x > Gm.playerMover.transform.position.x + 1920);
		Assert.True(Gm.gameSpeed > startSpeed + 30);

		using var desert = new Play();
		TutorialOff(desert);
		BuyDesert(desert);
		desert.Tap("ChooseLevel_Button");
		desert.Wait(0.2f);
		Assert.True(Until(desert, () => Gm.gameState == GameState.GameOver, 60));
		Assert.Contains("FALL IN GAP!", desert.Output);
		Assert.Contains("GameOver! Reason:DownHole", desert.Output);
	}

	// G3: press jumps, again in the air double-jumps, holding while falling glides, release lands.
	[Fact]
	public void G3_JumpDoubleJumpGlideLand()
	{
		using var p = NormalRun();
		p.Clear();
		p.Press();
		Assert.Contains("mellero_jump", p.Look());
		p.Wait(0.15f);
		p.Game.Down(new Vector2(960, 540));
		Assert.Equal(2, Regex.Matches(p.Output, @"\[sound\] Mellero Run jump").Count);
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.Gliding, 2));
		Assert.Contains("mellero_glide", p.Look());
		float y = Gm.playerMover.transform.position.y;
		p.Wait(0.2f);
		Assert.InRange(y - Gm.playerMover.transform.position.y, 25, 35);
		p.Game.Up();
		p.Wait(1 / 60f);
		Assert.Contains("mellero_land", p.Look());
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.Contains("mellero_run", p.Look());
	}

	// G4: fruit counts on the HUD and fills power; under x2 each fruit counts two; full power (five bars) starts the power
	// slide, which leaves at most 20 power and a grace period.
	[Fact]
	public void G4_FruitCountsFillsPowerAndFullPowerSlides()
	{
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.numApples > 0, 30));
		Assert.Contains("text Fruit: " + Gm.numApples, p.Look());
		Assert.Equal(20 + 1.35f * Gm.numApples, Gm.power, 2);
		Run(p, () => Gm.playerMover.currentPowerUp == PowerUp.PowerSlide);
		Assert.Equal(100, Gm.power);
		Assert.Equal(5, Gm.gameHUD.powerMeterBars.Count(b => b.activeSelf));
		Assert.Contains("mellero_powerslide", p.Look());
		Assert.Contains("[sound] Candyland Powerup_Bonus 2", p.Output);
		Assert.True(Until(p, () => Gm.playerMover.currentPowerUp == PowerUp.None, 6));
		Assert.InRange(Gm.power, 0, 20);
		Assert.True(Gm.gracePeriodTimer > 0);
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.multiplierPickupPrefab)));
		Assert.True(Gm.gameHUD.x2Indicator.gameObject.activeSelf);
		int before = Gm.numApples;
		float power = Gm.power;
		Run(p, () => Gm.numApples != before, seconds: 30);
		Assert.Equal(2, Gm.numApples - before);
		Assert.Equal(power + 1.35f, Gm.power, 2);
	}

	// G5: landing on a minion kills it with a bounce and a smack down; a side hit face-plants him, costs power, three
	// presses get him up with a speed boost; power below zero ends the game.
	[Fact]
	public void G5_MinionsStompOrFacePlant()
	{
		using var p = RunWithoutTutorial();
		Run(p, () => Gm.playerMover.onMinionBounceRun > 0);
		Assert.Contains("[sound] Mellero Run minion hit_bad", p.Output);
		Assert.Contains("queuing achievement Stomper", p.Output);
		Assert.True(Until(p, () => p.Look().Contains("SmackDownFlash:  On=on"), 3));
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		float power = Gm.power;
		Assert.Contains("text Tap: TAP!", p.Look());
		p.Press();
		p.Press();
		Assert.Equal(PlayerAction.FacePlanting, Gm.playerMover.currentAction);
		p.Press();
		Assert.Equal(PlayerAction.Running, Gm.playerMover.currentAction);
		Assert.True(Gm.playerMover.speedBoostOn);
		// Side hits that take the power below zero end the game; a player caught up by the monster first starts again.
		for (int run = 0; run < 4 && Gm.gameState != GameState.GameOver; run++)
		{
			Run(p, () => Gm.dieTimer < 3, jump: false);
			if (Gm.gameState != GameState.GameOver)
			{
				p.Tap("Pause_Button");
				p.Tap("Restart_Btn");
			}
		}
		Assert.Contains("GameOver! Reason:NoPower", p.Output);
	}

	// G6: bubble, magnet, x2 and dates picked up by running into them; dates are kept, at most three.
	[Fact]
	public void G6_PowerUpsPickedUpInThePath()
	{
		using var p = NormalRun();
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.bubblePickupPrefab)));
		Assert.Contains("Bubble:  On=on", p.Look());
		Assert.True(Until(p, () => Gm.playerMover.currentPowerUp == PowerUp.None, 6));
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.magnetPickupPrefab)));
		Assert.Contains("Magnet:  On=on", p.Look());
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.multiplierPickupPrefab)));
		Assert.True(Gm.gameHUD.x2Indicator.gameObject.activeSelf);
		for (int i = 0; i < 4; i++)
			Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.megaDatePickupPrefab)));
		Assert.Contains("text Dates: 3", p.Look());
		p.Start();
		Assert.Equal(3, DataModule.megaDates);
	}

	// G7: falling behind brings the monster in with shaking, roars and vibration; it catches him: game over.
	[Fact]
	public void G7_MonsterClosesInAndCatches()
	{
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		p.Clear();
		float gap = Gm.playerMover.transform.position.x - Gm.monsterMover.transform.position.x;
		Assert.True(Until(p, () => Gm.monsterMover.myState == MonsterState.Approaching, 10));
		p.Wait(0.5f);
		Assert.True(Gm.playerMover.transform.position.x - Gm.monsterMover.transform.position.x < gap - 100);
		Assert.True(Until(p, () => Gm.gameState == GameState.GameOver, 10));
		Assert.Matches(@"\[sound\] Candyland monster \d", p.Output);
		Assert.Contains("[vibrate]", p.Output);
		Assert.Contains("GameOver! Reason:MonsterCatch", p.Output);
		Assert.Contains("text GameOver: GAME OVER", p.Look());
	}

	// G8: the next run shows the best-distance marker there; landing on it bounces him with a speed boost.
	[Fact]
	public void G8_BestDistanceMarkerBoosts()
	{
		using var p = RunWithoutTutorial();
		ToResults(p);
		int best = Gm.distance;
		p.Tap("Restart_Btn");
		HighDistanceMarker marker = Gm.platformGenerator.highDistanceMarker;
		Run(p, () => marker.gameObject.activeSelf);
		Assert.Contains("text YourBest: " + best + "m", p.Look());
		Assert.Contains("text Title: YOUR BEST", p.Look());
		Run(p, () => marker.transform.position.x - Gm.playerMover.transform.position.x < Gm.gameSpeed * 0.75f);
		p.Press();
		Assert.True(Until(p, () => Gm.playerMover.speedBoostOn, 2));
		Assert.Equal(PlayerAction.Bouncing, Gm.playerMover.currentAction);
	}

	// G9: the intro tutorial's cards in order, untaught moves blocked, then the run counts from zero; the face-plant card
	// pauses until Close.
	[Fact]
	public void G9_IntroTutorial()
	{
		using var p = new Play();
		p.StartRun();
		Assert.True(DataModule.tutorialIntroOn);
		var cards = new List<string>();
		Func<string> card = () => { Match m = Regex.Match(p.Look(), "text Instructions: (.*)"); return m.Success ? m.Groups[1].Value : null; };
		for (int i = 0; i < 60 * 90 && DataModule.tutorialIntroOn; i++)
		{
			string c = card();
			if (c != null && (cards.Count == 0 || cards.Last() != c))
				cards.Add(c);
			TutorialStage stage = DataModule.currentTutorialStage;
			if (stage == TutorialStage.FirstJump || stage == TutorialStage.FillPowerMeter)
				p.Press();
			else if (stage == TutorialStage.DoubleJump || stage == TutorialStage.DoubleJumpAndGlide)
			{
				p.Press();
				p.Wait(0.15f);
				p.Game.Down(new Vector2(960, 540));
				p.Wait(stage == TutorialStage.DoubleJump ? 0.1f : 0.8f);
				p.Game.Up();
			}
			else if (stage == TutorialStage.JumpAndGlide)
			{
				p.Game.Down(new Vector2(960, 540));
				p.Wait(0.8f);
				p.Game.Up();
			}
			Until(p, () => Gm.playerMover.currentAction == PlayerAction.Running, 2);
			p.Wait(0.1f);
		}
		Assert.False(DataModule.tutorialIntroOn);
		Assert.Equal(new[] { "Tap to jump!", "Tap again in the air to double jump!", "Jump, then hold to glide!", "Double jump, then hold to glide!",
			"Collect fruit to fill your power meter!", "Stomp on the minions or jump over them!" }, cards);
		p.Wait(0.1f);
		Assert.InRange(Gm.distance, 0, 3);
		Assert.True(Until(p, () => Gm.gameState == GameState.Paused, 90), p.Look());
		Assert.Contains("text Instructions: Ouch! Tap 3 times to get back up!", p.Look());
		int distance = Gm.distance;
		p.Wait(1);
		Assert.Equal(distance, Gm.distance);
		p.Tap("TutorialClose_Button");
		Assert.Equal(GameState.Normal, Gm.gameState);
	}

	// G10: achievements earned in play show one after another and stay unlocked after a restart.
	[Fact]
	public void G10_AchievementsShowInTurnAndStayUnlocked()
	{
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.distance >= 101, 30));
		Assert.Contains("text AchievementText: Achievement earned: 'Run 100m'", p.Look());
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.multiplierPickupPrefab)));
		Assert.True(Until(p, () => p.Look().Contains("text AchievementText: Achievement earned: 'Double Up'"), 4));
		Assert.True(p.Output.IndexOf("showing achievement Run 100m") < p.Output.IndexOf("showing achievement Double Up"));
		p.Start();
		Assert.True(DataModule.achievements[0].unlocked);
		Assert.True(DataModule.achievements[28].unlocked);
		Assert.False(DataModule.achievements[1].unlocked);
	}

	// G11: pause freezes the run and shows the menu with its toggles; Resume, Restart and Main menu.
	[Fact]
	public void G11_PauseResumeRestartMainMenu()
	{
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.distance > 50, 20));
		p.Tap("Pause_Button");
		string look = p.Look();
		Assert.Contains("text Title: PAUSED", look);
		Assert.Contains("toggle Music_Toggle", look);
		Assert.Contains("[music] pause", p.Output);
		int distance = Gm.distance;
		p.Wait(1);
		Assert.Equal(distance, Gm.distance);
		p.Tap("Resume_Btn");
		p.Wait(0.5f);
		Assert.True(Gm.distance > distance);
		Assert.DoesNotContain("PAUSED", p.Look());
		p.Tap("Pause_Button");
		p.Tap("Restart_Btn");
		Assert.Equal(GameState.Beginning, Gm.gameState);
		Assert.Contains("text Distance: 0m", p.Look());
		p.Tap("Pause_Button");
		p.Tap("BackToMenu_Btn");
		Assert.True(Until(p, () => EngineLoop.CurrentScene == "MenuScene", 5));
	}

	// G12: at game over, continuing for a date keeps the distance; fruit he cannot afford does nothing; No goes on to results.
	[Fact]
	public void G12_ContinueForADateKeepsTheDistanceUnaffordableFruitDoesNot()
	{
		using var p = NormalRun();
		Assert.True(PickedUp(p, PlaceAhead(p, Gm.platformGenerator.megaDatePickupPrefab)));
		ToContinueScreen(p);
		int distance = Gm.distance;
		Assert.Contains("text DateCount: 1", p.Look());
		p.Tap("UseDate_Button");
		Assert.True(Until(p, () => Gm.gameState == GameState.Normal, 3));
		Assert.Equal(0, DataModule.megaDates);
		p.Wait(0.5f);
		Assert.InRange(Gm.distance, distance, distance + 10);
		ToContinueScreen(p);
		Assert.True(DataModule.totalApples < Mathf.RoundToInt(Gm.distance * 0.33f));
		p.Tap("UseFruit_Button");
		p.Wait(1);
		Assert.True(Showing("ContinueGame"));
		Assert.Equal(GameState.GameOver, Gm.gameState);
		p.Tap("No_Button");
		Assert.True(Until(p, () => Showing("ResultsMenu"), 2));
		Assert.False(Showing("ContinueGame"));
	}

	// G13: a run past 3000 m in Candyland: results count up with new bests marked, Desert unlocks (unlock screen, then
	// back), the buttons slide up.
	[Fact]
	public void G13_ResultsCountUpAndTheRunUnlocksDesert()
	{
		using var p = RunWithoutTutorial();
		Run(p, () => Gm.distance > 3000);
		Assert.True(Gm.distance > 3000, "died at " + Gm.distance);
		ToContinueScreen(p);
		int distance = Gm.distance;
		p.Tap("No_Button");
		p.Wait(1.2f);
		int shown = int.Parse(Regex.Match(p.Look(), @"text Distance: (\d+)\n").Groups[1].Value);
		Assert.InRange(shown, 1, distance - 1);
		Assert.True(Until(p, () => Showing("UnlockLevel"), 6));
		p.Wait(1.5f);
		string look = p.Look();
		Assert.Contains("text Congratulations: CONGRATULATIONS!", look);
		Assert.Contains("text LevelName: DESERT", look);
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
		Assert.True(Until(p, () => Showing("ResultsMenu") && MenuManager.Instance.resultsScreenHolder.buttonHolder.localPosition.y > 36, 6));
		Assert.Contains("text BestDistance: " + distance + " !", p.Look());
		// Once the buttons' slide has ended, results of a run of 0 m end with the buttons too.
		p.Wait(1);
		MenuManager.Instance.SetupResultsMenu(0, 0, 0, 0, 0);
		MenuManager.Instance.ShowResultsMenu();
		Assert.True(Until(p, () => MenuManager.Instance.resultsScreenHolder.buttonHolder.localPosition.y > 36, 3));
		p.Start();
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
	}

	// G14, G15: Restart starts a new run, or first asks to rate when due (5 plays), where Yes opens the store page
	// and goes on to the new run; Main menu goes back.
	[Fact]
	public void G14_G15_RestartAsksRateUsWhenDueYesOpensTheStoreAndMainMenu()
	{
		using var p = RunWithoutTutorial();
		for (int play = 1; play <= 5; play++)
		{
			ToResults(p);
			p.Tap("Restart_Btn");
			if (play < 5)
			{
				Assert.Equal(GameState.Beginning, Gm.gameState);
				Assert.Contains("text Distance: 0m", p.Look());
			}
		}
		Assert.Contains("button Yes_Button", p.Look());
		Assert.Equal(GameState.GameOver, Gm.gameState);
		p.Tap("Yes_Button");
		Assert.Contains("[url] market://details?id=com.example.app.runnergame", p.Output);
		Assert.False(DataModule.Instance().ShouldShowRateUs());
		Assert.False(Showing("RateUs"));
		Assert.Equal(GameState.Beginning, Gm.gameState);
		ToResults(p);
		p.Tap("MainMenu_Btn");
		Assert.True(Until(p, () => EngineLoop.CurrentScene == "MenuScene", 5));
	}

	// G16: Enter score signs in, submits the best score and shows the board.
	[Fact]
	public void G16_EnterScoreSubmitsTheBest()
	{
		using var p = RunWithoutTutorial();
		ToResults(p);
		int best = DataModule.Instance().GetCurrentHighScore();
		p.Clear();
		p.Tap("EnterScore_Btn");
		p.Wait(0.5f);
		Assert.Contains("[play games] signed in as", p.Output);
		Assert.Contains("[play games] submitted " + best + " to YOUR_LEADERBOARD_ID", p.Output);
		Assert.Matches(@"\[play games\] leaderboard YOUR_LEADERBOARD_ID: 1\. .* " + best, p.Output);
	}

	// G17: the achievements screen: pages of six, next, previous, a badge's description, back to results.
	[Fact]
	public void G17_AchievementsScreenPages()
	{
		using var p = RunWithoutTutorial();
		ToResults(p);
		p.Tap("Achievements_Btn");
		string look = p.Look();
		Assert.Equal(6, Regex.Matches(look, "button View_Btn").Count);
		Assert.Contains("text PageNum: PAGE 1 OF 5", look);
		Assert.Contains("text Description: Tap a badge to see how to earn it.", look);
		p.Tap("Next_Btn");
		Assert.Contains("text PageNum: PAGE 2 OF 5", p.Look());
		p.Tap("Prev_Btn");
		Assert.Contains("text PageNum: PAGE 1 OF 5", p.Look());
		p.Tap("AchBadge_Run 500m");
		Assert.Contains("text Description: Run 500m in one go.", p.Look());
		p.Tap("Back_Btn");
		Assert.True(Showing("ResultsMenu"));
		Assert.False(MenuManager.Instance.achievementScreenHolder.gameObject.activeSelf);
	}

	// G18: bests, last distance, fruit, plays, achievements and a bought level are kept for the next start.
	[Fact]
	public void G18_ProgressKeptBetweenStarts()
	{
		using var p = new Play();
		TutorialOff(p);
		BuyDesert(p);
		p.Tap("NavLeft_Button");
		p.Wait(1);
		p.Tap("ChooseLevel_Button");
		p.Wait(0.2f);
		ToResults(p);
		int distance = Gm.distance, score = Gm.score, fruit = DataModule.totalApples;
		p.Start();
		LevelMeta candy = DataModule.Instance().GetMetaForLevelType(LevelType.Candyland);
		Assert.Equal(distance, candy.highDistance);
		Assert.Equal(distance, candy.lastDistance);
		Assert.Equal(score, candy.highscore);
		Assert.Equal(fruit, DataModule.totalApples);
		Assert.True(fruit > 0);
		Assert.Equal(1, DataModule.numPlays);
		Assert.True(DataModule.achievements[0].unlocked);
		Assert.Equal(LevelState.Available, DataModule.Instance().GetMetaForLevelType(LevelType.Desert).levelState);
		Assert.False(DataModule.tutorialIntroOn);
		p.Tap("ChooseCharacter_Button");
		Assert.Contains("text HighDistance: " + distance + "m", p.Look());
	}

	// G19: game over sends the "gameover" analytics event with its parameters.
	[Fact]
	public void G19_GameOverAnalytics()
	{
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.gameState == GameState.GameOver, 60));
		Assert.Matches(@"\[analytics\] gameover \{distance=" + Gm.distance + ", score=" + Gm.score + @", time=[0-9.E-]+, totalFruit=0\}", p.Output);
	}

	// Rule: an achievement unlocks once, at its threshold or its enemy type; at most one unlocks per call, none in the
	// intro tutorial; unlocks are saved.
	[Fact]
	public void Rule_AchievementThresholdsAndOneUnlockPerCall()
	{
		using var p = new Play();
		var run = new Achievement("ACH_RUN_TITLE", "ACH_RUN_TEXT", "distance_blank", AchievementType.MetersRan, 500);
		Assert.False(run.Test(AchievementType.MetersRan, 499));
		Assert.False(run.Test(AchievementType.ApplesCollected, 600));
		Assert.True(run.Test(AchievementType.MetersRan, 500));
		Assert.False(run.Test(AchievementType.MetersRan, 600));
		Assert.True(new Achievement("ACH_MULTIPLIER_TITLE", "ACH_MULTIPLIER_TEXT", "x2", AchievementType.MultiplierAchieved).Test(AchievementType.MultiplierAchieved, -1));
		var slide = new Achievement("ACH_POWERSLIDE_SPIDER_TITLE", "ACH_POWERSLIDE_SPIDER_TEXT", "spider", AchievementType.EnemyPowerSlide, EnemyType.Minion_Spider);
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
		p.Start();
		Assert.True(DataModule.achievements[2].unlocked);
		Assert.False(DataModule.achievements[3].unlocked);
	}

	// Rule: in the intro tutorial only the taught moves work: on the first card a second press in the air and a hold
	// do nothing.
	[Fact]
	public void Rule_TutorialBlocksUntaughtMoves()
	{
		using var p = new Play();
		p.StartRun();
		DataModule data = DataModule.Instance();
		Assert.True(Until(p, () => p.Look().Contains("text Instructions: Tap to jump!"), 10));
		Assert.Equal(TutorialStage.FirstJump, data.GetNextIntroTutorialStage());
		Assert.False(data.CheckTutorialProhibitsMove(TutorialStage.FirstJump));
		Assert.True(data.CheckTutorialProhibitsMove(TutorialStage.DoubleJump));
		Assert.True(data.CheckTutorialProhibitsMove(TutorialStage.JumpAndGlide));
		p.Clear();
		p.Press();
		p.Wait(0.15f);
		p.Game.Down(new Vector2(960, 540));
		p.Wait(0.6f);
		Assert.Single(Regex.Matches(p.Output, @"\[sound\] Mellero Run jump"));
		Assert.NotEqual(PlayerAction.Gliding, Gm.playerMover.currentAction);
		p.Game.Up();
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.Running, 2));
		Assert.Equal(1, DataModule.tutorials[0].numDone);
		data.SetTutorialMode(false);
		Assert.False(data.CheckTutorialProhibitsMove(TutorialStage.DoubleJump));
	}

	// Rule: the continue cost is a third of the distance, at least 20, shown on the continue screen.
	[Fact]
	public void Rule_ContinueCost()
	{
		using var p = RunWithoutTutorial();
		ToContinueScreen(p);
		Assert.Contains("text Cost: " + Mathf.RoundToInt(Gm.distance * 0.33f), p.Look());
		foreach (var (distance, cost) in new[] { (0, 20), (30, 20), (61, 20), (100, 33), (3000, 990) })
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
		using var p = RunWithoutTutorial();
		for (int play = 0; play < 12; play++)
		{
			ToContinueScreen(p);
			int cost = int.Parse(Regex.Match(p.Look(), @"text Cost: (\d+)").Groups[1].Value);
			if (DataModule.totalApples >= cost)
			{
				int fruit = DataModule.totalApples, distance = Gm.distance;
				p.Tap("UseFruit_Button");
				Assert.True(Until(p, () => Gm.gameState == GameState.Normal, 3));
				Assert.Equal(fruit - cost, DataModule.totalApples);
				p.Wait(0.5f);
				Assert.InRange(Gm.distance, distance, distance + 10);
				return;
			}
			p.Tap("No_Button");
			Assert.True(Until(p, () => MenuManager.Instance.resultsScreenHolder.buttonHolder.localPosition.y > 36, 10));
			p.Tap("Restart_Btn");
			if (Showing("RateUs"))
				p.Tap("No_Button");
		}
		Assert.Fail("the fruit never covered the cost");
	}

	// Rule: the rate-us prompt is due at 5 plays; No asks again 5 plays later; Yes never again; kept over a restart.
	[Fact]
	public void Rule_RateUsTiming()
	{
		using var p = new Play();
		p.StartRun();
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
		p.Start();
		p.StartRun();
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
		using var p = RunWithoutTutorial();
		Assert.True(Until(p, () => Gm.playerMover.currentAction == PlayerAction.FacePlanting, 60));
		Assert.Equal(0, Gm.gameHUD.tapSprites.Count(s => s.gameObject.activeSelf));
		p.Press();
		Assert.Equal(1, Gm.gameHUD.tapSprites.Count(s => s.gameObject.activeSelf));
		p.Press();
		Assert.Equal(2, Gm.gameHUD.tapSprites.Count(s => s.gameObject.activeSelf));
		Assert.Equal(-280, Gm.playerMover.transform.position.y, 1);
		System.Threading.Thread.Sleep(1100);
		p.Press();
		Assert.Equal(PlayerAction.Running, Gm.playerMover.currentAction);
		Assert.False(Gm.playerMover.speedBoostOn);
		p.Wait(0.5f);
		Assert.False(Gm.gameHUD.tapHolder.activeSelf);
	}
}
