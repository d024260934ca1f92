/*
 * Results screen for a finished run. SetupForResult lays out the labels for the reading direction
 * and resets the counters. ShowMe then checks whether a level was unlocked and starts the count-up
 * half a second later. Update raises the displayed score, distance and apple total each frame
 * toward their targets and marks a beaten best with "!". When distance is done, either the unlock
 * screen opens two seconds later or the buttons slide up; on the unlock path the buttons wait for
 * FinishedShowingUnlockScreen. SetupForResult must come before ShowMe so the targets exist when
 * counting starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsMenu : MonoBehaviour
{
	/// <summary>
	/// Nominal seconds for each count-up. The per-frame step is target / countUpTime * deltaTime,
	/// rounded but never below 1.
	/// </summary>
	private const float countUpTime = 2.0f;
	/// <summary>
	/// Space between a title's assumed width and its value text. Both reading directions use it.
	/// </summary>
	private const float resultTitleAndBestGap = 30;

	public Text distanceTitleTextMesh;
	public Text distanceTextMesh;
	public Text highDistanceTitleTextMesh;
	public Text highDistanceTextMesh;
	public Text scoreTitleTextMesh;
	public Text scoreTextMesh;
	public Text highscoreTitleTextMesh;
	public Text highscoreTextMesh;
	public Text totalApplesTextMesh;
	public tk2dSprite boardSprite;
	public Transform buttonHolder;
	public tk2dSprite distanceIconSprite;
	public tk2dSprite scoreIconSprite;

	/// <summary>
	/// Targets for the count-up, set in SetupForResult. The running fields below hold the values on
	/// screen and climb toward these.
	/// </summary>
	private int myScore;
	private int myDistance;
	private int myApples;
	private int myNewTotalApples;
	/// <summary>
	/// These start as the best values before this run. The count-up overwrites them once a running
	/// value passes them, so afterwards they hold the new best.
	/// </summary>
	private int myOldHighScore;
	private int myOldHighDistance;
	private int runningScore;
	private int runningDistance;
	private int runningTotalApples;

	/// <summary>
	/// Only StartScoreAnimation sets this to 1, and only SetupForResult sets it back to 0.
	/// </summary>
	private int animationSequence;//0 = waiting, 1 = counting
	/// <summary>
	/// FinishedTotalsAnimations is reached on every frame after distance completes, and this flag
	/// limits its work to one time per setup.
	/// </summary>
	private bool finishedCountUps;

	/// <summary>
	/// Set by ShowMe from CheckIfLevelUnlocked. None sends the screen straight to the buttons.
	/// </summary>
	private LevelType levelTypeUnlocked;
	
	void Start()
	{
		// The offset is added to the board's current position, so the shift is applied once, when
		// Start runs.
		boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "results_board");
		
		//offset for nicer rendering on specific levels
		Vector3 boardPos = boardSprite.transform.localPosition;
		boardPos.x += DataModule.currentLevel.resultsBoardOffset.x;
		boardPos.y += DataModule.currentLevel.resultsBoardOffset.y;
		boardSprite.transform.localPosition = boardPos;
	}

	void Update()
	{
		CheckAnimationCounters();
	}

	/// <summary>
	/// Measured preferred widths are logged, then replaced by fixed widths, so the layout never
	/// depends on the measurement. Title local positions are set before their world x is read to
	/// place the values, and that order must stay.
	/// </summary>
	private void RTLTextPositions()
	{
		//positioning and alignment

		//get the width of the texts (perferred / designed stretch). Assumes alignment is left.
		float distanceWidth = distanceTitleTextMesh.preferredWidth;
		float highDistanceWidth = highDistanceTitleTextMesh.preferredWidth;
		float scoreWidth = scoreTitleTextMesh.preferredWidth;
		float highscoreWidth = highscoreTitleTextMesh.preferredWidth;
		
		Debug.Log(string.Empty+distanceWidth+", "+highDistanceWidth+", "+scoreWidth+", "+highscoreWidth);

		// Right-to-left layout: icons go to local x 180, titles right-align at local x 90, and
		// each value right-aligns to the left of its title.
		if(ArabicAlignment.IsRightToLeftLanguage())
		{
			//try just manually setting the anchors (earlier preferred width got cut off)
			distanceWidth = 100;	
			highDistanceWidth = 100;
			scoreWidth = 100;	
			highscoreWidth = 100;

			//move icons too
			distanceIconSprite.transform.localPosition = new Vector3(180, distanceIconSprite.transform.localPosition.y, distanceIconSprite.transform.localPosition.z);
			scoreIconSprite.transform.localPosition = new Vector3(180, scoreIconSprite.transform.localPosition.y, scoreIconSprite.transform.localPosition.z);

			//right align the title texts
			ArabicAlignment.ManualSetAlignment(distanceTitleTextMesh, TextAnchor.MiddleRight);
			distanceTitleTextMesh.transform.localPosition = new Vector3(90, distanceTitleTextMesh.transform.localPosition.y, distanceTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(highDistanceTitleTextMesh, TextAnchor.MiddleRight);
			highDistanceTitleTextMesh.transform.localPosition = new Vector3(90, highDistanceTitleTextMesh.transform.localPosition.y, highDistanceTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(scoreTitleTextMesh, TextAnchor.MiddleRight);
			scoreTitleTextMesh.transform.localPosition = new Vector3(90, scoreTitleTextMesh.transform.localPosition.y, scoreTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(highscoreTitleTextMesh, TextAnchor.MiddleRight);
			highscoreTitleTextMesh.transform.localPosition = new Vector3(90, highscoreTitleTextMesh.transform.localPosition.y, highscoreTitleTextMesh.transform.localPosition.z);

			//position distance titletext to the right, portion it's width goes from
			//position distance to right of te title texts						distanceWidth ->| <- distanceTitleTextMesh.transform.position.x
			//WIDTH of distance number is not including gap in between |                    |
			//position the nr. text													  titlePosX
			ArabicAlignment.ManualSetAlignment(distanceTextMesh, TextAnchor.MiddleRight);
			// The value's right edge ends left of the title. With the title at world x T, it goes
			// to T − (100 + 30) = T − 130.
			float dCalcX = distanceTitleTextMesh.transform.position.x - (distanceWidth+resultTitleAndBestGap);
			distanceTextMesh.transform.position = new Vector3(dCalcX, distanceTextMesh.transform.position.y, distanceTextMesh.transform.position.z);

			ArabicAlignment.ManualSetAlignment(highDistanceTextMesh, TextAnchor.MiddleRight);
			float hdCalcX = highDistanceTitleTextMesh.transform.position.x - (highDistanceWidth+resultTitleAndBestGap);
			highDistanceTextMesh.transform.position = new Vector3(hdCalcX, highDistanceTextMesh.transform.position.y, highDistanceTextMesh.transform.position.z);
			
			ArabicAlignment.ManualSetAlignment(scoreTextMesh, TextAnchor.MiddleRight);
			float sCalcX = scoreTitleTextMesh.transform.position.x - (scoreWidth+resultTitleAndBestGap);
			scoreTextMesh.transform.position = new Vector3(sCalcX, scoreTextMesh.transform.position.y, scoreTextMesh.transform.position.z);

			ArabicAlignment.ManualSetAlignment(highscoreTextMesh, TextAnchor.MiddleRight);
			float hsCalcX = highscoreTitleTextMesh.transform.position.x - (highscoreWidth+resultTitleAndBestGap);
			highscoreTextMesh.transform.position = new Vector3(hsCalcX, highscoreTextMesh.transform.position.y, highscoreTextMesh.transform.position.z);
		}
		else //english / default
		{
			//try just manually setting the anchors (earlier preferred width got cut off)
			distanceWidth = 170;	
			highDistanceWidth = 170;
			scoreWidth = 110;	
			highscoreWidth = 110;

			//move icons too
			distanceIconSprite.transform.localPosition = new Vector3(0, distanceIconSprite.transform.localPosition.y, distanceIconSprite.transform.localPosition.z);
			scoreIconSprite.transform.localPosition = new Vector3(0, scoreIconSprite.transform.localPosition.y, scoreIconSprite.transform.localPosition.z);

			//left align the title texts
			ArabicAlignment.ManualSetAlignment(distanceTitleTextMesh, TextAnchor.MiddleLeft);
			distanceTitleTextMesh.transform.localPosition = new Vector3(100, distanceTitleTextMesh.transform.localPosition.y, distanceTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(highDistanceTitleTextMesh, TextAnchor.MiddleLeft);
			highDistanceTitleTextMesh.transform.localPosition = new Vector3(100, highDistanceTitleTextMesh.transform.localPosition.y, highDistanceTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(scoreTitleTextMesh, TextAnchor.MiddleLeft);
			scoreTitleTextMesh.transform.localPosition = new Vector3(100, scoreTitleTextMesh.transform.localPosition.y, scoreTitleTextMesh.transform.localPosition.z);
			ArabicAlignment.ManualSetAlignment(highscoreTitleTextMesh, TextAnchor.MiddleLeft);
			highscoreTitleTextMesh.transform.localPosition = new Vector3(100, highscoreTitleTextMesh.transform.localPosition.y, highscoreTitleTextMesh.transform.localPosition.z);

			//position distance to right of title texts
			ArabicAlignment.ManualSetAlignment(distanceTextMesh, TextAnchor.MiddleLeft);
			// Distance values go to T + 170 + 30 = T + 200. Score values use 110, which puts them
			// at T + 140.
			float dCalcX = distanceTitleTextMesh.transform.position.x + distanceWidth + resultTitleAndBestGap;
			distanceTextMesh.transform.position = new Vector3(dCalcX, distanceTextMesh.transform.position.y, distanceTextMesh.transform.position.z);
			
			ArabicAlignment.ManualSetAlignment(highDistanceTextMesh, TextAnchor.MiddleLeft);
			float hdCalcX = highDistanceTitleTextMesh.transform.position.x + highDistanceWidth + resultTitleAndBestGap;
			highDistanceTextMesh.transform.position = new Vector3(hdCalcX, highDistanceTextMesh.transform.position.y, highDistanceTextMesh.transform.position.z);
			
			ArabicAlignment.ManualSetAlignment(scoreTextMesh, TextAnchor.MiddleLeft);
			float sCalcX = scoreTitleTextMesh.transform.position.x + scoreWidth + resultTitleAndBestGap;
			scoreTextMesh.transform.position = new Vector3(sCalcX, scoreTextMesh.transform.position.y, scoreTextMesh.transform.position.z);
			
			ArabicAlignment.ManualSetAlignment(highscoreTextMesh, TextAnchor.MiddleLeft);
			float hsCalcX = highscoreTitleTextMesh.transform.position.x + highscoreWidth + resultTitleAndBestGap;
			highscoreTextMesh.transform.position = new Vector3(hsCalcX, highscoreTextMesh.transform.position.y, highscoreTextMesh.transform.position.z);
		}


	}

	/// <summary>
	/// Stores the targets and old bests and shows 0 for score and distance. Apples start at the
	/// saved total, so only this run's apples count up. The best labels show the old values until a
	/// running value beats them.
	/// </summary>
	public void SetupForResult(int distance, int score, int apples, int highscore, int highDistance)
	{
		Debug.Log("Results screen setup for distance: " + distance + ", score: " + score);

		RTLTextPositions();

		myScore = score;
		myDistance = distance;
		myApples = apples;
		myOldHighScore = highscore;
		myOldHighDistance = highDistance;
		runningScore = 0;
		runningDistance = 0;
		// Saved total plus this run's apples. For example, 120 saved and 15 collected count up
		// from 120 to 135. DataModule.totalApples itself is not changed here.
		myNewTotalApples = DataModule.totalApples + myApples;
		runningTotalApples = DataModule.totalApples;
		animationSequence = 0;
		finishedCountUps = false;

		distanceTextMesh.color = DataModule.currentLevel.resultsValueTextColor;
		highDistanceTextMesh.color = DataModule.currentLevel.resultsValueTextColor;
		scoreTextMesh.color = DataModule.currentLevel.resultsValueTextColor;
		highscoreTextMesh.color = DataModule.currentLevel.resultsValueTextColor;

		distanceTextMesh.text = string.Empty+runningDistance;
		highDistanceTextMesh.text = string.Empty+highDistance;
		scoreTextMesh.text = string.Empty+runningScore;
		highscoreTextMesh.text = string.Empty+highscore;
		totalApplesTextMesh.text = string.Empty+runningTotalApples;

		//hide buttons
		buttonHolder.localPosition = new Vector3(buttonHolder.localPosition.x, -250, buttonHolder.localPosition.z);
	}
	
	/// <summary>
	/// The unlock check runs before any counting and already saves the unlock. The count-up is
	/// started with Invoke by method name, so renaming StartScoreAnimation breaks it without a
	/// compile error.
	/// </summary>
	public void ShowMe()
	{
		levelTypeUnlocked = CheckIfLevelUnlocked();

		Invoke ("StartScoreAnimation", 0.5f);
	}
	
	/// <summary>
	/// The three counters move independently on the same frames while animationSequence is 1.
	/// </summary>
	private void CheckAnimationCounters()
	{
		//score
		if(animationSequence == 1)
		{
			if(runningScore < myScore)
			{
				// Example at 60 fps: a target of 600 gives 600 / 2 * 0.0167 ≈ 5 per frame and
				// finishes in about 2 s. A target of 30 rounds 0.25 down to 0, which is raised to
				// 1, so it takes 30 frames.
				int scoreIncrement = Mathf.RoundToInt(myScore/countUpTime * Time.deltaTime);
				scoreIncrement = Mathf.Max(scoreIncrement, 1);
				runningScore += scoreIncrement;
				// The clamp keeps the last step from going past the target.
				runningScore = Mathf.Min(runningScore, myScore);
				scoreTextMesh.text = string.Empty+runningScore;
				
				// A new best shows as soon as the running value passes the old one. For
				// right-to-left languages the "!" goes before the number, otherwise after it.
				if(runningScore > myOldHighScore)
				{
					myOldHighScore = runningScore;
					if(ArabicAlignment.IsRightToLeftLanguage())
					{
						highscoreTextMesh.text = "!"+" "+myOldHighScore;
					}
					else
					{
						highscoreTextMesh.text = string.Empty+myOldHighScore+" "+"!";
					}
				}
			}
		}
		
		
		//distance
		if(animationSequence == 1)
		{
			if(runningDistance < myDistance)
			{
				int distIncrement = Mathf.RoundToInt(myDistance/countUpTime * Time.deltaTime);
				distIncrement = Mathf.Max(distIncrement, 1);
				runningDistance += distIncrement;
				runningDistance = Mathf.Min(runningDistance, myDistance);
				distanceTextMesh.text = string.Empty+runningDistance;
				
				if(runningDistance > myOldHighDistance)
				{
					myOldHighDistance = runningDistance;
					if(ArabicAlignment.IsRightToLeftLanguage())
					{
						highDistanceTextMesh.text = "!"+" "+myOldHighDistance;
					}
					else
					{
						highDistanceTextMesh.text = string.Empty+myOldHighDistance+" "+"!";
					}
				}
			}
			// Only distance decides completion, so score or apples may still be counting when the
			// buttons or unlock screen appear. A distance of 0 completes on the first counting
			// frame.
			if(runningDistance == myDistance)
			{
				FinishedTotalsAnimations();
			}
		}
		
		
		//total apples
		if(animationSequence == 1)
		{
			if(runningTotalApples < myNewTotalApples)
			{
				// The step is based on the whole new total, not just this run's apples. With 1200
				// saved at 60 fps, that is 10 per frame, so 15 new apples are counted in two
				// frames.
				int totalIncrement = Mathf.RoundToInt(myNewTotalApples/countUpTime * Time.deltaTime);
				totalIncrement = Mathf.Max(totalIncrement, 1);
				runningTotalApples += totalIncrement;
				runningTotalApples = Mathf.Min(runningTotalApples, myNewTotalApples);
				totalApplesTextMesh.text = string.Empty+runningTotalApples;
			}
		}
	}

	void StartScoreAnimation()
	{
		animationSequence = 1;
	}
	
	void FinishedTotalsAnimations()
	{
		//first only call once
		if(finishedCountUps)
		{
			return;
		}
		finishedCountUps = true;

		Debug.Log("Results screen finished all animations. levelTypeUnlocked: " + levelTypeUnlocked);

		// The unlock screen opens two seconds after the counts end. On that path the buttons come
		// up only when FinishedShowingUnlockScreen is called.
		if(levelTypeUnlocked != LevelType.None)
		{
			Invoke("ShowUnlockScreen", 2);
		}
		else
		{
			ShowButtons();
		}
	}

	/// <summary>
	/// Tweens the button holder from its parked y of −250 to 37 over 0.4 s.
	/// </summary>
	void ShowButtons()
	{
		//animate buttons up
		LeanTween.moveLocalY(buttonHolder.gameObject, 37, 0.4f).setEase(LeanTweenType.easeOutSine);
	}

	/**
	 * Check if the current level type has now been unlocked based on the current distance from the state of DataModule (where we don't actually change the level unlock state until later)
	 */
	private LevelType CheckIfLevelUnlocked()
	{
		// The balancing flag forces the Desert unlock screen regardless of distance and changes no
		// saved state.
		if(GameBalancing.alwaysShowUnlock)
		{
			return LevelType.Desert;
		}

		// An unlock needs three things: this level names a follow-up, that follow-up is still
		// Locked, and the run reached metersToUnlock. A run of 500 qualifies when 500 is required,
		// because the test is >=.
		LevelMeta currentMeta = DataModule.Instance().GetMetaForCurrentLevel();

		//check if there is an unlock for this level
		if(currentMeta.levelTypeUnlocked != LevelType.None)
		{
			//check if the next level is nto already unlocked (just in case, if so we don't want the unlock screen to show up)
			LevelMeta nextLevel = DataModule.Instance().GetMetaForLevelType(currentMeta.levelTypeUnlocked);
			if(nextLevel.levelState == LevelState.Locked)
			{
				//check if, based on this latest distance run, it's been unlocked
				if(myDistance >= currentMeta.metersToUnlock)
				{
					Debug.Log("Yey! Unlocked level: " + currentMeta.levelTypeUnlocked + "!");
					// The unlock is saved right here. A second call would find the level no longer
					// Locked and return None, so ShowMe keeps the result in levelTypeUnlocked.
					DataModule.Instance().UnlockLevelOfType(currentMeta.levelTypeUnlocked);

					return currentMeta.levelTypeUnlocked;
				}
			}
		}
		return LevelType.None;
	}

	private void ShowUnlockScreen()
	{
		// Reached through the delayed Invoke by name in FinishedTotalsAnimations.
		MenuManager.Instance.ShowUnlockScreenForLevelType(levelTypeUnlocked);
	}

	/**
	 * Callback from the unlock screen timer.
	 */
	public void FinishedShowingUnlockScreen()
	{
		ShowButtons();
	}

	void Restart_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);

		// Restart either goes to the rate-us prompt, whose answers reset the game, or resets right
		// away.
		if(DataModule.Instance().ShouldShowRateUs())
		{
			MenuManager.Instance.HideResultsMenu();
			MenuManager.Instance.ShowRateUs();
		}
		else
		{
			MenuManager.Instance.HideResultsMenu();
			GameManager.Instance.Reset(false);
		}
	}

	void MainMenu_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HideResultsMenu();
		GameManager.Instance.BackToMenu();
	}

	void EnterScore_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);

		//sound bug, get the button press out of parent object (as then the parent object's own update method doesn't handle the sound - doesn't understand focus)
		Invoke("DoEnterScore", 0.1f);
	}

	void DoEnterScore()
	{
		// Runs 0.1 s after the press. It submits the score and then opens the leaderboard.
		GameServicesCrossPlatform.Instance().EnterScore();
		GameServicesCrossPlatform.Instance().ShowLeaderboard();
	}

	void Achievements_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HideResultsMenu();
		MenuManager.Instance.ShowAchievements();
	}
}
