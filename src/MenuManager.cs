/*
 * Acts as the switchboard for the menu and in-game screens: it holds a reference to each screen
 * and exposes show and hide calls that activate a screen's object and then run its setup. The
 * static Instance is set in Awake, so other scripts reach it through MenuManager.Instance once the
 * scene has woken. The achievement and unlock screens replace the results screen while open and
 * restore it when hidden.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public MainMenu mainMenuHolder;
	public OptionsMenu optionsMenuHolder;
	public ResultsMenu resultsScreenHolder;
	public PauseMenu pauseMenuHolder;
	public RateUsScreen rateUsScreenHolder;
	public ContinueGameScreen continueGameScreenHolder;
	public AchievementScreen achievementScreenHolder;
	public UnlockLevelScreen unlockLevelScreenHolder;

	/// <summary>
	/// When false, Start leaves the screens as they are, and MenuMode only hides screens without
	/// showing the main menu.
	/// </summary>
	public bool menuSceneMode = true;

	// Properties
	public static MenuManager Instance
	{
		get;
		private set;
	}
	
	public bool showingPopup
	{
		get;
		private set;
	}
		
	void Awake()
	{
		// The last MenuManager to wake becomes Instance.
		Instance = this;
		// Make sure we have a datamodule
		DataModule.Instance(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		showingPopup = false;
		// Restores normal time scale, so the scene never starts frozen or slowed by a value left
		// from before.
		Time.timeScale = 1.0f;
		if (menuSceneMode)
			MenuMode();	
	}	
	
	public void MenuMode()
	{
		// Each holder is null-checked so a scene may leave screens unassigned; HideAllForGame, by
		// contrast, needs all six of its holders assigned.
		if (optionsMenuHolder != null)
			optionsMenuHolder.gameObject.SetActive(false);
		if (resultsScreenHolder != null)
			resultsScreenHolder.gameObject.SetActive(false);
		if (pauseMenuHolder != null)
			pauseMenuHolder.gameObject.SetActive(false);
		if (rateUsScreenHolder != null)
			rateUsScreenHolder.gameObject.SetActive(false);
		if (continueGameScreenHolder != null)
			continueGameScreenHolder.gameObject.SetActive(false);
		if (achievementScreenHolder != null)
			achievementScreenHolder.gameObject.SetActive(false);
		if (unlockLevelScreenHolder != null)
			unlockLevelScreenHolder.gameObject.SetActive(false);
		if (menuSceneMode)
		{
			mainMenuHolder.gameObject.SetActive(true);
			mainMenuHolder.Setup();	
			// Music is started only if it is not already playing, so returning to the menu does
			// not restart the track.
			if (!AudioController.IsPlaying(DataModule.mainMusicName))
				AudioController.PlayMusic(DataModule.mainMusicName);
		}
	}
	
	public void HideMainMenu()
	{
		mainMenuHolder.gameObject.SetActive(false);
	}
	
	public void HideAllForGame()
	{
		pauseMenuHolder.gameObject.SetActive(false);
		rateUsScreenHolder.gameObject.SetActive(false);
		continueGameScreenHolder.gameObject.SetActive(false);
		resultsScreenHolder.gameObject.SetActive(false);
		achievementScreenHolder.gameObject.SetActive(false);
		unlockLevelScreenHolder.gameObject.SetActive(false);
	}
		
	public void ShowOptions()
	{
		// showingPopup is true only from ShowOptions until HideOptions.
		showingPopup = true;
		optionsMenuHolder.gameObject.SetActive(true);
		optionsMenuHolder.Setup();
		
		// Disabling the carousels keeps swipes on the options popup from scrolling the menu behind
		// it; HideOptions re-enables them.
		mainMenuHolder.levelCarousel.enabled = false;
		mainMenuHolder.characterCarousel.enabled = false;
	}
	
	public void HideOptions()
	{
		optionsMenuHolder.gameObject.SetActive(false);
		mainMenuHolder.gameObject.SetActive(true);
		mainMenuHolder.Setup();
		showingPopup = false;
		
		mainMenuHolder.levelCarousel.enabled = true;
		mainMenuHolder.characterCarousel.enabled = true;
	}
	
	public void ShowPauseMenu()
	{
		pauseMenuHolder.gameObject.SetActive(true);
		pauseMenuHolder.Setup();
	}
	
	public void HidePauseMenu()
	{
		pauseMenuHolder.gameObject.SetActive(false);
	}
	
	public void ShowRateUs()
	{
		rateUsScreenHolder.gameObject.SetActive(true);
	}
	
	public void HideRateUs()
	{
		rateUsScreenHolder.gameObject.SetActive(false);
	}
	
	public void ShowContinueGame(int distance)
	{
		continueGameScreenHolder.gameObject.SetActive(true);
		continueGameScreenHolder.Setup(distance);
	}
	
	public void HideContinueGame()
	{
		continueGameScreenHolder.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only fills the results screen; ShowResultsMenu must be called to display it.
	/// </summary>
	public void SetupResultsMenu(int distance, int score, int apples, int highscore, int highDistance)
	{
		resultsScreenHolder.SetupForResult(distance, score, apples, highscore, highDistance);
	}
		
	public void ShowResultsMenu()
	{
		resultsScreenHolder.gameObject.SetActive(true);
		resultsScreenHolder.ShowMe();
	}
	
	public void HideResultsMenu()
	{
		resultsScreenHolder.gameObject.SetActive(false);
	}
	
	public void ShowAchievements()
	{
		resultsScreenHolder.gameObject.SetActive(false);
		achievementScreenHolder.gameObject.SetActive(true);
		// The achievements screen always opens at the first page.
		achievementScreenHolder.SetupForAchievements(DataModule.achievements, 0);
	}
	
	public void HideAchievements()
	{
		achievementScreenHolder.gameObject.SetActive(false);
		resultsScreenHolder.gameObject.SetActive(true);
	}
	
	public void UpdateAchievementScreen(Achievement achievement)
	{
		achievementScreenHolder.ChangeDescriptionTextMesh(achievement);
	}
	
	public void ShowUnlockScreenForLevelType(LevelType levelType)
	{
		resultsScreenHolder.gameObject.SetActive(false);
		unlockLevelScreenHolder.gameObject.SetActive(true);
		unlockLevelScreenHolder.SetupForLevel(levelType);
	}
	
	public void HideUnlockScreen()
	{
		unlockLevelScreenHolder.gameObject.SetActive(false);
		resultsScreenHolder.gameObject.SetActive(true);
		// Tells the results screen that the unlock screen has closed, after the results screen is
		// active again.
		resultsScreenHolder.FinishedShowingUnlockScreen();
	}
}
