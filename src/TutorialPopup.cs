/*
 * Shows a tutorial instruction board. Start skins the board and offsets it using the current
 * level's data. SetupForTutorial fills in the text, shows count sprites only for multi-step
 * tutorials and marks the AvoidStuff stage as done. UpdateForTutorial refreshes the counts and, on
 * completion, starts a timer that Update counts down only while the game state is Normal, then
 * deactivates the popup.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{
	public tk2dSprite	boardSprite;
	public UnityEngine.UI.Text instuctionsTextMesh;
	public GameObject countHolder;
	public tk2dSprite[] countSprites;

	float disappearTimer;

	void Start()
	{
		boardSprite.SetSprite( DataModule.currentLevel.gameGUISpriteCollectionData, "blank_board" );
		Vector3 boardPosition = boardSprite.transform.localPosition;
		boardPosition.x += DataModule.currentLevel.blankBoardOffset.x;
		boardPosition.y += DataModule.currentLevel.blankBoardOffset.y;
		boardSprite.transform.localPosition = boardPosition;
	}
	
	public void SetupForTutorial( Tutorial tutorial )
	{
		instuctionsTextMesh.text = tutorial.instructionsText;
		// The count row appears only when more than one action is needed, and the text is raised
		// to y 74 to make room; otherwise it sits at 30.
		if( tutorial.numRequired > 1 )
		{
			countHolder.gameObject.SetActive( true );
			UpdateCountSprites( tutorial );
			
			instuctionsTextMesh.transform.localPosition = new Vector3( instuctionsTextMesh.transform.localPosition.x, 74, instuctionsTextMesh.transform.localPosition.z );
		}
		else if( countHolder != null ) 
		{
			countHolder.gameObject.SetActive( false );
			instuctionsTextMesh.transform.localPosition = new Vector3( instuctionsTextMesh.transform.localPosition.x, 30, instuctionsTextMesh.transform.localPosition.z );
		}

		DataModule.Instance().DoneTutorialWithStage( TutorialStage.AvoidStuff );

		// Right-to-left text overflows horizontally instead of wrapping.
		if (ArabicAlignment.IsRightToLeftLanguage())
		{
			instuctionsTextMesh.horizontalOverflow = UnityEngine.HorizontalWrapMode.Overflow;
		} else {
			instuctionsTextMesh.horizontalOverflow = UnityEngine.HorizontalWrapMode.Wrap;
		}
	}
	
	public void UpdateForTutorial( Tutorial tutorial )
	{
		UpdateCountSprites( tutorial );
		
		if( tutorial.completed )
			disappearTimer = tutorial.timeToHidePopup;
	}
	
	void UpdateCountSprites( Tutorial tutorial )
	{
		for( int i = 0; i < countSprites.Length; i++ )
		{
			// Done steps fade to alpha 0.2, so numDone 2 dims the first two sprites.
			countSprites[i].color = tutorial.numDone > i ? new Color( 1, 1, 1, 0.2f ) : Color.white;
		}
	}

	void Update()
	{
		// do nothing if the game is paused, oldie but a goodie.
		if( GameManager.Instance.gameState != GameState.Normal )
			return;

		// The countdown runs only for a positive timer, so a timeToHidePopup of zero leaves the
		// popup shown.
		if( disappearTimer > 0 )
		{
			disappearTimer -= Time.deltaTime;
			if( disappearTimer <= 0 )
				gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Plays the button sound, then asks GameManager to close the tutorial.
	/// </summary>
	void TutorialClose_Button()
	{	
		AudioController.Play( DataModule.buttonSFXName );

		GameManager.Instance.CloseTutorial();
	}
}
