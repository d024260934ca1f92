/*
 * Rate-us prompt that shows its board with the current level's art and offset. Either answer
 * records the choice, hides the prompt and resets the game; only the yes answer also opens the
 * store page.
 */
using UnityEngine;

public class RateUsScreen : MonoBehaviour {
	public tk2dSprite boardSprite;

	void Start()
	{	
		boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "blank_board");

		//offset for nicer rendering on specific levels
		Vector3 boardPos = boardSprite.transform.localPosition;
		boardPos.x += DataModule.currentLevel.blankBoardOffset.x;
		boardPos.y += DataModule.currentLevel.blankBoardOffset.y;
		boardSprite.transform.localPosition = boardPos;
	}
	
	void Yes_Button()
	{
		AudioController.Play(DataModule.buttonSFXName);
		// The answer is stored before the store page opens and the reset happens.
		DataModule.Instance().FinishedRateUs(true);
		Application.OpenURL("market://details?id=com.example.app.runnergame");
		MenuManager.Instance.HideRateUs();
		GameManager.Instance.Reset(false);
	}

	void No_Button()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance().FinishedRateUs(false);
		MenuManager.Instance.HideRateUs();
		GameManager.Instance.Reset(false);
	}
}
