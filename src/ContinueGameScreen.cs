/*
 * Offers the player a paid continue after a run, priced in fruit or in one mega date, or lets them
 * decline. Setup prices the fruit option from the distance and greys out whichever option cannot
 * be afforded. The button handlers share the madeChoice flag, so only the first accepted press
 * acts. Both purchase paths end by hiding this screen and calling GameManager.ContinueGame, while
 * declining shows the results.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueGameScreen : MonoBehaviour
{
	public tk2dSprite boardSprite;
	public Text buyButtonFruitTextMesh;
	public tk2dSprite buyButtonFruitUpSprite;
	public tk2dSprite buyButtonFruitDownSprite;
	public Text fruitCountTextMesh;
	public Text buyButtonDateTextMesh;
	public tk2dSprite buyButtonDateUpSprite;
	public tk2dSprite buyButtonDateDownSprite;
	public Text dateCountTextMesh;
	public tk2dSprite dateIconSprite;
	public Animator dateGlowAnimator;

	private int costFruit;
	private bool canAffordFruit;
	private int costDates;
	private bool canAffordDates;
	/// <summary>
	/// Set by the first accepted button press and cleared only in Setup, so repeated or mixed taps
	/// cannot trigger two outcomes.
	/// </summary>
	private bool madeChoice;
	private int animationSequence;
	private int runningFruitTotal;
	private int targetFruitTotal;

	// Use this for initialization
	void Start () 
	{
		boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "blank_board");
		
		Vector3 boardPosition = boardSprite.transform.localPosition;
		boardPosition.x += DataModule.currentLevel.blankBoardOffset.x;
		boardPosition.y += DataModule.currentLevel.blankBoardOffset.y;
		boardSprite.transform.localPosition = boardPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckAnimationCounters();
	}
	
	/// <summary>
	/// Must run each time the screen is shown, because it resets madeChoice and the animation state
	/// left from the previous continue.
	/// </summary>
	public void Setup(int distance)
	{
		costFruit = GetCostForDistance(distance);
		// 1 a day only - always cost 1
		costDates = 1;
		animationSequence = 0;
		
		madeChoice = false;
		
		// fruit part
		buyButtonFruitTextMesh.text = "" + costFruit;
		fruitCountTextMesh.text = "" + DataModule.totalApples;
		if (DataModule.totalApples >= costFruit)
		{
			canAffordFruit = true;
			buyButtonFruitTextMesh.color = new Color(buyButtonFruitTextMesh.color.r, buyButtonFruitTextMesh.color.g, buyButtonFruitTextMesh.color.b, 1.0f);
			buyButtonFruitUpSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			buyButtonFruitDownSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			canAffordFruit = false;
			// Unaffordable options keep their text colour but drop its alpha to 27/255, and both
			// button sprites are tinted half grey.
			buyButtonFruitTextMesh.color = new Color(buyButtonFruitTextMesh.color.r, buyButtonFruitTextMesh.color.g, buyButtonFruitTextMesh.color.b, 27.0f/255.0f);
			buyButtonFruitUpSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			buyButtonFruitDownSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}
		// dates part
		buyButtonDateTextMesh.text = "" + costDates;
		dateCountTextMesh.text = "" + DataModule.megaDates;
		if (DataModule.megaDates >= costDates)
		{
			canAffordDates = true;
			buyButtonDateTextMesh.color = new Color(buyButtonDateTextMesh.color.r, buyButtonDateTextMesh.color.g, buyButtonDateTextMesh.color.b, 1.0f);
			buyButtonDateUpSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			buyButtonDateDownSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			dateIconSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			// The glow animation is shown only when a date can actually be spent.
			dateGlowAnimator.gameObject.SetActive(true);
		}
		else
		{
			canAffordDates = false;
			buyButtonDateTextMesh.color = new Color(buyButtonDateTextMesh.color.r, buyButtonDateTextMesh.color.g, buyButtonDateTextMesh.color.b, 27.0f/255.0f);
			buyButtonDateUpSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			buyButtonDateDownSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			dateIconSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			dateGlowAnimator.gameObject.SetActive(false);
		}
		
	}
	
	int GetCostForDistance(int distance)
	{
		if (GameBalancing.canAlwaysContinue)
		{
			return 0;
		}
		
		// For example, with a rate of 0.5, a distance of 1000 rounds to 500, which is then raised
		// to at least continueGameMin and capped at 90000.
		int cost = Mathf.RoundToInt(distance * GameBalancing.continueGamePc);
		cost = Mathf.Clamp(cost, GameBalancing.continueGameMin, 90000);
		
		Debug.Log("Continue cost for " + distance + " is " + cost);
		return cost;
	}
	
	void CheckAnimationCounters()
	{
		if (animationSequence == 1)
		{
			if (runningFruitTotal > targetFruitTotal)
			{
				// The step is costFruit*2 per second, so the whole cost drains in roughly half a
				// second: a cost of 300 with a 0.016s frame gives 9.6, rounded to 10 per frame.
				// The minimum of 1 keeps small costs moving.
				int decrement = Mathf.RoundToInt((costFruit / 0.5f)*Time.deltaTime);
				decrement = Mathf.Max(decrement, 1);
				
				runningFruitTotal -= decrement;
				runningFruitTotal = Mathf.Max(runningFruitTotal, targetFruitTotal);
				fruitCountTextMesh.text = "" + runningFruitTotal;
			}
			else
			{
				// Resetting to 0 before the Invoke schedules FinishedAnimation once; a zero cost
				// reaches this branch on the first frame.
				animationSequence = 0;
				// wait half a sec before continuing
				Invoke("FinishedAnimation", 0.5f);
			}
		}
	}
	
	void FinishedAnimation()
	{
		MenuManager.Instance.HideContinueGame();
		GameManager.Instance.ContinueGame(costFruit);
	}
	
	#region private
	void UseFruit_Button()
	{
		if (canAffordFruit == false)
			return;
		
		if (madeChoice)
			return;
		
		madeChoice = true;
		AudioController.Play(DataModule.buttonSFXName);
		
		// BOOM money
		runningFruitTotal = DataModule.totalApples;
		targetFruitTotal = DataModule.totalApples - costFruit;
		animationSequence = 1;
	}
	
	void UseDate_Button()
	{
		if (canAffordDates == false)
			return;
		
		if (madeChoice)
			return;
		
		madeChoice = true;
		AudioController.Play(DataModule.buttonSFXName);
		
		// MMMMMM delicious
		DataModule.Instance(false).DecrementMegaDateCount();
		dateCountTextMesh.text = "" + DataModule.megaDates;
		// Grows the count to 1.5x and back twice at 0.375s per leg, then DateScaleFinished closes
		// the screen.
		LeanTween.scale(dateCountTextMesh.gameObject, Vector2.one*1.5f, 0.375f).setLoopPingPong().setLoopCount(2).setOnComplete(DateScaleFinished);
	}
	
	void DateScaleFinished()
	{
		LeanTween.cancel(dateCountTextMesh.gameObject);
		dateCountTextMesh.transform.localScale = Vector3.one;
		MenuManager.Instance.HideContinueGame();
		GameManager.Instance.ContinueGame(0);
	}
	
	
	void No_Button()
	{
		if (madeChoice)
		{
			return;
		}
		
		madeChoice = true;
		AudioController.Play(DataModule.buttonSFXName);
		
		// boom new screen
		MenuManager.Instance.HideContinueGame();
		GameManager.Instance.ShowResults();
	}
	#endregion
}
