/*
 * Lays out and drives a row of music, sound, vibration and tutorial toggles; Setup loads each
 * toggle's saved state and arranges the row, and the toggle handlers flip the matching DataModule
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsToggles : MonoBehaviour
{
	private const float toggleSpacing = 240f;
	public tk2dUIToggleButton musicToggleButton;
	public tk2dUIToggleButton sfxToggleButton;
	public tk2dUIToggleButton vibrationToggleButton;
	public tk2dUIToggleButton tutorialToggleButton;
	public Text musicText;
	public Text sfxText;
	public Text vibrationText;
	public Text tutorialText;

	/// <summary>
	/// Set by Setup; only in options mode does the music toggle pause or resume playback right
	/// away.
	/// </summary>
	private bool optionsMode;
	
	public void Setup(bool options)
	{
		optionsMode = options;
		musicToggleButton.IsOn = SaveModule.LoadMusic();
		sfxToggleButton.IsOn = SaveModule.LoadSFX();
		vibrationToggleButton.IsOn = SaveModule.LoadVibration();
		tutorialToggleButton.IsOn = DataModule.tutorialIntroOn;
		
		musicToggleButton.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		sfxToggleButton.transform.localPosition = new Vector3(toggleSpacing, 0.0f, 0.0f);
		vibrationToggleButton.transform.localPosition = new Vector3(toggleSpacing*2f, 0.0f, 0.0f);
		tutorialToggleButton.transform.localPosition = new Vector3(toggleSpacing*3f, 0.0f, 0.0f);
		
		vibrationToggleButton.gameObject.SetActive(UtilityFunctions.CanVibrate());
		// The vibration toggle shows only on devices that can vibrate, and the tutorial toggle
		// only in options mode.
		tutorialToggleButton.gameObject.SetActive(options);
		
		// The row shifts left by 120 for each visible toggle beyond the first, to centre it: four
		// toggles give -360, three give -240 and two give -120. Without vibration, the tutorial
		// toggle moves into its slot at 480.
		if (options)
		{
			if (UtilityFunctions.CanVibrate())
			{
				tutorialToggleButton.transform.localPosition = new Vector3(toggleSpacing*3f, 0.0f, 0.0f);
				transform.localPosition = new Vector3(-360f, transform.localPosition.y, transform.localPosition.z);
			}
			else
			{
				tutorialToggleButton.transform.localPosition = new Vector3(toggleSpacing*2f, 0.0f, 0.0f);
				transform.localPosition = new Vector3(-240f, transform.localPosition.y, transform.localPosition.z);
			}
		}
		else
		{
			if (UtilityFunctions.CanVibrate())
			{
				transform.localPosition = new Vector3(-240f, transform.localPosition.y, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(-120f, transform.localPosition.y, transform.localPosition.z);
			}
		}
	}
	
	public void UpdateLanguage()
	{
		musicText.text = Language.Get("OPTIONS_MUSIC");
		sfxText.text = Language.Get("OPTIONS_SOUND");
		vibrationText.text = Language.Get("OPTIONS_VIBRATE");
		tutorialText.text = Language.Get("OPTIONS_TUTORIALS");
	}

	#region private
	void Music_Toggle()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance(false).ToggleMusic();
		if (optionsMode)
		{
			// Reads musicOn after ToggleMusic, so the branch follows the new setting.
			if (!DataModule.musicOn)
			{
				AudioController.PauseMusic();
			}
			else
			{
				// A paused track is resumed where it stopped; otherwise the main music is started.
				if (AudioController.IsMusicPaused())
				{
					AudioController.UnpauseMusic();
				}
				else
				{
					AudioController.PlayMusic(DataModule.mainMusicName);
				}
			}
		}
	}
	
	void SFX_Toggle()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance(false).ToggleSound();
	}
	
	void Vibration_Toggle()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance(false).ToggleVibration();
	}
	
	void Tutorial_Toggle()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance(false).ToggleTutorialMode();
	}
	#endregion
}
