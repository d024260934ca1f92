/*
 * Pause overlay that shows its board with the current level's art and offset, and aligns the close
 * button with the back-button screen position. Its resume, restart and menu handlers play the
 * button sound and then hand off to the menu and game managers.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

	public tk2dSprite boardSprite;
	public OptionsToggles optionsToggles;
	public GameObject closeButton;

	void Awake()
	{
		//position close button
		PositionForScreen();
	}
	
	void Start()
	{
		boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "options_board");

		//offset for nicer rendering on specific levels
		Vector3 boardPos = boardSprite.transform.localPosition;
		boardPos.x += DataModule.currentLevel.optionsBoardOffset.x;
		boardPos.y += DataModule.currentLevel.optionsBoardOffset.y;
		boardSprite.transform.localPosition = boardPos;

		optionsToggles.Setup(false);
	}

	void Update()
	{
		// The button is already placed in Awake, so it only moves again here when the balancing
		// flag asks for it to follow later screen changes.
		if(GameBalancing.dynamicScreenPos)
		{
			PositionForScreen();
		}
	}
	
	private void PositionForScreen()
	{
		// The camera is found by name on every call, so each frame with dynamic positioning pays
		// for that lookup.
		Camera cam = GameObject.Find("GUICamera").gameObject.GetComponent<Camera>();
		Vector3 closePos = cam.ScreenToWorldPoint(GameBalancing.BackButtonScreenPos());
		// Only x follows the screen point; the button keeps its own y and z.
		closeButton.transform.position = new Vector3(closePos.x, closeButton.transform.position.y, closeButton.transform.position.z);
	}

	public void Setup()
	{
		optionsToggles.Setup(false);
	}

	void Resume_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HidePauseMenu();
		GameManager.Instance.UnPause(true);
	}

	void Restart_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HidePauseMenu();
		GameManager.Instance.Reset(true);
	}

	void BackToMenu_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		GameManager.Instance.BackToMenu();
	}
}
