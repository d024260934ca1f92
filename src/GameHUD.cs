/*
 * Drives the in-game heads-up display. It places HUD panels from screen fractions, fills counters,
 * timer, distance and power bars from GameManager and DataModule, and raises or lowers panels
 * through animator triggers. Awake finds the HUD camera before Start positions elements with it. A
 * countdown steps through the intro images, one per second, driven by Update. Earned achievements
 * show one at a time from a queue, each released by a delayed Invoke three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

#pragma warning disable 0618

public class GameHUD : MonoBehaviour
{
		public Text applesCountTextMesh;

		public Text datesCountTextMesh;

		public Text distanceTextMesh;

		public Text timerTextMesh;

		public GameObject[] introTextImages;

		public Text gameOverTextMesh;

		public tk2dSprite tapBoardSprite;

		public GameObject tapHolder;

		public Transform tapTextMesh, tapX3TextMesh;

		public tk2dSprite[] tapSprites;

		public GameObject[] powerMeterBars;

		public tk2dSprite x2Indicator;

		public Transform applesFlyerTarget;

		public Transform datesFlyerTarget;

		public Text achievementUnlockedTextMesh;

		public Animator achievementAnimator;

		public Animator distanceHUDAnimator;

		public Animator fruitHUDAnimator;

		public Animator powerHUDAnimator;

		public Animator pauseHUDAnimator; 

		public Transform distanceHUDHolder;

		public Transform fruitHUDHolder;

		public Transform powerHUDHolder;

		public Transform pauseHUDHolder;	

		public TutorialPopup tutorialPopup;
		
		public TutorialPopup tutorialPopupInGame;

		public GameObject appleFlyerPrefab;

		public Transform debugInfoHolder;

		public tk2dTextMesh debugGameState;

		public tk2dTextMesh debugPlayerAction;

		public tk2dTextMesh debugGameSpeed;

		public Transform debugButtonsHolder;

		public GameObject debugGameOverButton;

		public GameObject debugPowerButton;

		public GameObject debugCandyShowerButton;

		public GameObject debugFPS;

		private Camera hudCamera;

		/// <summary>
		/// Seconds left before the countdown advances. Zero or below means no countdown is running,
		/// so Update does nothing.
		/// </summary>
		private float countdownTimer;

		/// <summary>
		/// Index of the intro image UpdateCountdown shows next. It runs one past the last image,
		/// which hides them all and ends the countdown.
		/// </summary>
		private int countdownStage;

		/// <summary>
		/// Achievements waiting to be shown, in arrival order. The entry at index 0 is the one on
		/// screen until AchievementAnimationFinished removes it.
		/// </summary>
		private ArrayList achievementQueue;

		private const float rightHUDWidthFactor = .98f;

		private const float leftHUDWidthFactor = .02f;

		private const float topHUDScreenFactor = .96f;

		private const float underTopHUDScreenFactor = .9f;

		private const float bottomHUDScreenFactor = .04f;

		private const float yGapHUDScreenFactor = .07f;

		private void Awake()
		{
				// Must run before Start, because PositionForScreen converts points with this
				// camera and falls back to Camera.main only when no child camera is found.
				hudCamera = transform.GetComponentInChildren<Camera>();

				HideTutorialPopup();

				achievementQueue = new ArrayList();

				countdownTimer = 0f;
		}

		private void Start()
		{
				PositionForScreen();

				tapBoardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "blank_board"); 

				Vector3 adjustedTapBoardLp = tapBoardSprite.transform.localPosition;

				adjustedTapBoardLp.x += DataModule.currentLevel.blankBoardOffset.x;
				
				adjustedTapBoardLp.y += DataModule.currentLevel.blankBoardOffset.y;

				tapBoardSprite.transform.localPosition = adjustedTapBoardLp;

				debugFPS.gameObject.SetActive(GameBalancing.showFPS);

				debugInfoHolder.gameObject.SetActive(GameBalancing.showDebugInfo);

				debugButtonsHolder.gameObject.SetActive(GameBalancing.showDebugButtons);

				// For Arabic, the fourth intro image swaps to its current sprite name plus "_ar".
				// The image is switched back off so only the countdown shows it. This line needs
				// at least four intro images.
				if (Language.CurrentLanguage() == LanguageCode.AR)
				{
					introTextImages[3].SetActive(true);
					tk2dSprite sprite = introTextImages[3].GetComponent<tk2dSprite>();
					
					sprite.SetSprite(sprite.GetCurrentSpriteDef().name + "_ar");
					introTextImages[3].SetActive(false);
				}
		}

		private void PositionForScreen()
		{
				Camera cam = hudCamera;

				if (cam == null)
				{
					cam = Camera.main;
				}

				// Only the x of each converted point is used for the HUD holders, so their y and z
				// stay as laid out in the scene.
				Vector2 worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.05f, Screen.height * 0.92f));

				distanceHUDHolder.transform.position = new Vector3(worldPos.x, distanceHUDHolder.transform.position.y, distanceHUDHolder.transform.position.z);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.42f, Screen.height * 0.92f));

				powerHUDHolder.transform.position = new Vector3(worldPos.x, powerHUDHolder.transform.position.y, powerHUDHolder.transform.position.z);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.62f, Screen.height * 0.93f));

				fruitHUDHolder.transform.position = new Vector3(worldPos.x, fruitHUDHolder.transform.position.y, fruitHUDHolder.transform.position.z);

				worldPos = cam.ScreenToWorldPoint(GameBalancing.BackButtonScreenPos());

				pauseHUDHolder.transform.position = new Vector3(worldPos.x, pauseHUDHolder.transform.position.y, pauseHUDHolder.transform.position.z);

				// debug positioning
				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * rightHUDWidthFactor, Screen.height * bottomHUDScreenFactor));
				
				// Debug labels take both x and y and sit at z 0, stacked up the right edge at 4%,
				// 11% and 18% of the height. The debug buttons mirror this on the left.
				debugGameState.transform.position = new Vector3(worldPos.x, worldPos.y, 0);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * rightHUDWidthFactor, Screen.height * 0.11f));
				
				debugPlayerAction.transform.position = new Vector3(worldPos.x, worldPos.y, 0);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * rightHUDWidthFactor, Screen.height * 0.18f));
				
				debugGameSpeed.transform.position = new Vector3(worldPos.x, worldPos.y, 0);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * leftHUDWidthFactor, Screen.height * bottomHUDScreenFactor));

				debugGameOverButton.transform.position = new Vector3(worldPos.x, worldPos.y, 0);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * leftHUDWidthFactor, Screen.height * 0.11f));

				debugPowerButton.transform.position = new Vector3(worldPos.x, worldPos.y, 0);

				worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * leftHUDWidthFactor, Screen.height * 0.18f));

				debugCandyShowerButton.transform.position = new Vector3(worldPos.x, worldPos.y, 0);
		}

		public void MenuMode()
		{
				Debug.Log ("GAMEHUD menu mode");
		
				tapHolder.gameObject.SetActive(false);
		
				gameOverTextMesh.gameObject.SetActive(false);
		
				tutorialPopup.gameObject.SetActive(false);
			
				tutorialPopupInGame.gameObject.SetActive(false);

				HideDistanceHUD();
		
				HidePowerBarHUD();

				HideFruitHUD();

				HidePauseHUD();

				for (int i = 0; i < introTextImages.Length; i++)
				{
						introTextImages [i].gameObject.SetActive (false);
				}

				debugPlayerAction.gameObject.SetActive(false);

				debugGameState.gameObject.SetActive(false);
		}

		/// <summary>
		/// Distance, power and fruit panels stay raised while the tutorial intro is on, but the
		/// pause panel is always lowered. Every readout is then refreshed from the current game
		/// state.
		/// </summary>
		public void Reset()
		{			
				HideTutorialPopup();

				tapHolder.gameObject.SetActive(false);
				
				gameOverTextMesh.gameObject.SetActive(false);
		
				if (!DataModule.tutorialIntroOn)
				{
					ShowDistanceHUD();

					ShowPowerBarHUD();

					ShowFruitHUD();
				}

				ShowPauseHUD();

				UpdateApples();

				UpdateDates();

				UpdateDistance();
				
				UpdateScore();
				
				UpdatePower();
				
				UpdateTimer();
		}

		private void Update() 
		{
				if (countdownTimer > 0f)
				{
						countdownTimer -= Time.deltaTime;

						// The frame that crosses zero advances one stage. UpdateCountdown rearms
						// the timer while images remain.
						if (countdownTimer <= 0f)
						{
								UpdateCountdown();
						}
				}
		}

		public void UpdateApples()
		{
				applesCountTextMesh.text = "" + GameManager.Instance.numApples;
		}

		public void UpdateDates()
		{
				datesCountTextMesh.text = "" + DataModule.megaDates;
		}

		public void AddDate()
		{
				UpdateDates();
				
				datesCountTextMesh.transform.localScale = Vector3.one;

				// Scale is reset first so each pulse starts from normal size. The tween grows the
				// count to 1.5 times and ping-pongs back.
				LeanTween.scale(datesCountTextMesh.gameObject, Vector2.one * 1.5f, 0.5f).setLoopPingPong().setLoopCount(2);
		}

		public void UpdateDistance()
		{
				// Right-to-left languages put the meters abbreviation before the number.
				if (ArabicAlignment.IsRightToLeftLanguage())
					distanceTextMesh.text = Language.Get("ABBREVIATION_METERS") + GameManager.Instance.distance;
				else
					distanceTextMesh.text = GameManager.Instance.distance + Language.Get("ABBREVIATION_METERS");

		}

		public void UpdateScore()
		{
				// NOTE: score is not in the game
		}

		public void UpdatePower()
		{
			
				// Each bar stands for an equal whole-number share of 100 power. With five bars the
				// divisor is 20: power 47 floors to 2 steps, so powerIncrement is 40 and
				// powerIndex is 1, and bars 0 and 1 show. Power below 20 gives index -1, so no
				// bars show.
				int barDivisor = 100 / powerMeterBars.Length;
			
				int powerIncrement = (Mathf.FloorToInt(GameManager.Instance.power / barDivisor)) * barDivisor;
			
				int powerIndex = (powerIncrement / barDivisor) - 1;
			
				for (int i = 0; i < powerMeterBars.Length; i++ )
				{
						GameObject go = powerMeterBars[i];
				
						if (i <= powerIndex)
						{
								go.gameObject.SetActive(true);
						}
						else
						{
								go.gameObject.SetActive(false);
						}
				
				}
		}

		public void UpdateTimer()
		{
				string minutes = GameManager.Instance.elapsedTime.Minutes.ToString().PadLeft(2, '0');
			
				string seconds = GameManager.Instance.elapsedTime.Seconds.ToString().PadLeft(2, '0');

				// Truncates to tenths, so 990 ms gives 9 instead of rounding up to 10.
				int tenths = GameManager.Instance.elapsedTime.Milliseconds / 100;

				string deciseconds = tenths.ToString().PadLeft(1, '0');
			
				// For example, 1 minute, 5 seconds and 470 ms displays as 01:05.4.
				timerTextMesh.text = "" + minutes + ":" + seconds + "." + deciseconds;
		}

		public void StartCountdown()
		{
				tapHolder.gameObject.SetActive(false);

				countdownStage = 0;

				UpdateCountdown();
		}

		/// <summary>
		/// Shows only the image matching countdownStage, or none once the stage passes the end.
		/// With four images, stages 0 to 3 each show one image for a second; the fifth call hides
		/// all of them and leaves the timer unarmed.
		/// </summary>
		public void UpdateCountdown()
		{
				for (int i = 0; i < introTextImages.Length; i++)
				{
						introTextImages [i].gameObject.SetActive((i == countdownStage));
				}

				if (countdownStage < introTextImages.Length)
				{
						countdownTimer = 1f;
				}

				countdownStage++;
		}

		public void ShowGameOver()
		{
				tapHolder.gameObject.SetActive (false);

				gameOverTextMesh.gameObject.SetActive (true);
		}

		public void UpdateTapCounter(int tapsRemaining)
		{
				tapHolder.gameObject.SetActive (true);

				if (ArabicAlignment.IsRightToLeftLanguage())
				{
					Vector3 lp0 = tapTextMesh.localPosition;

					lp0.x = 110;
					lp0.y = 170;
				
					tapTextMesh.localPosition = lp0;
				
					tapTextMesh.eulerAngles = Vector3.zero;
				
					Vector3 lp1 = tapX3TextMesh.localPosition;

					lp1.x = -50;

					tapX3TextMesh.localPosition = lp1;
				}
				else
				{
					Vector3 lp0 = tapTextMesh.localPosition;
					
					lp0.x = 22;
					
					tapTextMesh.localPosition = lp0;
					
					Vector3 lp1 = tapX3TextMesh.localPosition;
					
					lp1.x = 183;
					
					tapX3TextMesh.localPosition = lp1;
				}
									
				// When the player is above local y 200, the counter moves aside to (130, 45).
				// Otherwise it sits at its parent's origin.
				if (GameManager.Instance.playerMover.transform.localPosition.y > 200)
				{
						tapHolder.transform.localPosition = new Vector3(130, 45, 0);
		
						tapHolder.transform.localScale = new Vector3(1, 1, 1);
				} 
				else 
				{
						tapHolder.transform.localPosition = new Vector3(0, 0, 0);
		
						tapHolder.transform.localScale = new Vector3(1, 1, 1);
				}

				if (tapsRemaining <= 0)
				{
						// Invoke finds the method by name, so renaming HideTapCounter silently
						// drops this delayed hide.
						Invoke ("HideTapCounter", .35f);
				}

				for (int i = 0; i < tapSprites.Length; ++i)
				{
						// Sprites count the taps already made. With facePlantTaps 3 and
						// tapsRemaining 1, numTaps is 2, so sprites 0 and 1 show.
						int numTaps = GameBalancing.facePlantTaps - tapsRemaining;

						tapSprites[i].gameObject.SetActive(numTaps > i);
				}
		}

		private void HideTapCounter()
		{
				tapHolder.gameObject.SetActive (false);
		}

		public void UpdateX2Indicator()
		{
				if (GameManager.Instance.twoMultiplierOn)
				{
						x2Indicator.gameObject.SetActive (true);
				} 
				else 
				{
						x2Indicator.gameObject.SetActive (false);
				}
		}

		public void QueueAchievementEarned(Achievement achievement) 
		{
				Debug.Log("queuing achievement " + achievement.title);

				achievementQueue.Add (achievement);
			
				// A count of 1 means the queue was empty and nothing is playing, so this
				// achievement starts now. Otherwise the running chain picks it up later.
				if (achievementQueue.Count == 1)
				{
						ShowAchievementEarned((Achievement) achievementQueue[0]);					
				}
		}

		private void ShowAchievementEarned(Achievement achievement)
		{
				Debug.Log("showing achievement " + achievement.title);

				if (ArabicAlignment.IsRightToLeftLanguage())
				{
					achievementUnlockedTextMesh.text = "'" + achievement.title + "' " + Language.Get("ACHIEVEMENT_EARNED");
				}
				else
				{
					achievementUnlockedTextMesh.text = Language.Get("ACHIEVEMENT_EARNED") + " '" + achievement.title + "'";
				}

				achievementAnimator.enabled = true;

				achievementAnimator.SetTrigger("Play");

				// The banner is held for three seconds by this timer, not by the animation length.
				Invoke("AchievementAnimationFinished", 3f);
		}

		private void AchievementAnimationFinished()
		{
				// Drops the achievement just shown, then starts the next, so entries display in
				// order without overlapping.
				achievementQueue.RemoveAt (0);

				if (achievementQueue.Count > 0)
				{	
						ShowAchievementEarned((Achievement) achievementQueue[0]);					
				}
		}

		public void ShowTutorialPopup(Tutorial tutorial)
		{
			// Pausing tutorials use tutorialPopup and hide the pause button. Other tutorials use
			// tutorialPopupInGame.
			if (tutorial.isPauser)
			{
				tutorialPopup.gameObject.SetActive(true);

				tutorialPopup.SetupForTutorial(tutorial);

				if (tutorial.stage == TutorialStage.FacePlant)
				{
					// Matches the tap counter's shift when the player is high. Every other case
					// resets x to 0, so an earlier shift does not linger.
					if (GameManager.Instance.playerMover.transform.localPosition.y > 200)
					{
						tutorialPopup.transform.localPosition = new Vector3(170, tutorialPopup.transform.localPosition.y, tutorialPopup.transform.localPosition.z);
					} else
					{
						tutorialPopup.transform.localPosition = new Vector3(0, tutorialPopup.transform.localPosition.y, tutorialPopup.transform.localPosition.z);
					}
				} else
				{
					tutorialPopup.transform.localPosition = new Vector3(0, tutorialPopup.transform.localPosition.y, tutorialPopup.transform.localPosition.z);
				}
			} else
			{
				tutorialPopupInGame.gameObject.SetActive(true);
				
				tutorialPopupInGame.SetupForTutorial(tutorial);
				
			}
			
			if (tutorial.isPauser)
			{
				pauseHUDHolder.gameObject.SetActive(false);
			}

			// Lowers the power panel, which Reset leaves raised while the tutorial intro is on.
			if (tutorial.stage == TutorialStage.FillPowerMeter)
			{
				ShowPowerBarHUD();
			}
		}

		public void HideTutorialPopup()
		{
				tutorialPopup.gameObject.SetActive(false);

				tutorialPopupInGame.gameObject.SetActive(false);

				pauseHUDHolder.gameObject.SetActive(true);
		}

		public void UpdateTutorialPopup(Tutorial tutorial)
		{
				// Only the visible popup is updated, and the pausing one is checked first. If
				// neither is shown, nothing happens.
				if (tutorialPopup.gameObject.activeSelf)
				{
						tutorialPopup.UpdateForTutorial(tutorial);
				}
				else if (tutorialPopupInGame.gameObject.activeSelf)
				{
						tutorialPopupInGame.UpdateForTutorial(tutorial);
				}
		}

		public void ShowDistanceHUD()
		{
				// Lower shows a panel and Up hides it. These strings must match trigger parameters
				// in the animator controllers.
				distanceHUDAnimator.SetTrigger("Lower");
		}
    
    public void HideDistanceHUD()
    {
        distanceHUDAnimator.SetTrigger("Up");
    }
    
    public void ShowPowerBarHUD()
    {
        powerHUDAnimator.SetTrigger("Lower");
    }
    
    public void HidePowerBarHUD()
    {
        powerHUDAnimator.SetTrigger("Up");
    }
    
    public void ShowFruitHUD()
    {
        fruitHUDAnimator.SetTrigger("Lower");
    }
    
    public void HideFruitHUD()
    {
        fruitHUDAnimator.SetTrigger("Up");
    }

		public void ShowPauseHUD()
		{
				pauseHUDAnimator.SetTrigger("Lower");
		}
		
		public void HidePauseHUD()
		{
				pauseHUDAnimator.SetTrigger("Up");
		}

		private void Pause_Button()
		{
				// Does nothing unless the game allows pausing.
				if (GameManager.Instance.CanPause())
				{
						AudioController.Play (DataModule.buttonSFXName);

						GameManager.Instance.Pause();
					
						MenuManager.Instance.ShowPauseMenu();
					
						AudioController.PauseMusic();
				}
		}

		public Vector3 GetAppleDestination()
		{
				return applesFlyerTarget.transform.position;
		}

		public Vector3 GetDateDestination()
		{
				return datesFlyerTarget.transform.position;
		}

		
	public void UpdateDebug(GameState gameState, PlayerAction playerAction, float dieTimer, float gameSpeed, float monsterSpeed)
	{
		// A tk2dTextMesh needs Commit after its text changes before the new text is displayed.
		debugPlayerAction.text = "PA: " + playerAction;
		debugPlayerAction.Commit();

		debugGameState.text = "GS: " + gameState;
		debugGameState.Commit();

		debugGameSpeed.text = "" + dieTimer + ", " + gameSpeed + ", " + monsterSpeed;
		debugGameSpeed.Commit();

	}
}
