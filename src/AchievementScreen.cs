using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows achievements as badges, six per page in three columns by two rows, with prev and next
/// buttons and a page counter.
/// </summary>
public class AchievementScreen : MonoBehaviour
{
	private const int numCols = 3;
	private const int numPerPage = 6; 
	public Transform backButton;
	public GameObject badgePrefab;
	public Transform badgeHolder;
	public float badgeWidth = 800f;
	public float badgeHeight = 280f;
	public float startY = 18f;
	public Text descriptionTextMesh;
	public Text pageNumTextMesh;
	public tk2dSprite boardSprite;
	public GameObject nextButton;
	public GameObject prevButton;

	private int currentPage;
	// Use this for initialization
	void Start () 
	{
		PositionForScreen();
		
		boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "achievements_board");
		
		Vector3 boardPosition = boardSprite.transform.localPosition;
		boardPosition.x += DataModule.currentLevel.achievementsBoardOffset.x;
		boardPosition.y += DataModule.currentLevel.achievementsBoardOffset.y;
		boardSprite.transform.localPosition = boardPosition;
		
	}	
	
	// Update is called once per frame
	void Update () 
	{
		if (GameBalancing.dynamicScreenPos)
		{
			PositionForScreen();
		}

	}
	
	/// <summary>
	/// Places the back, next, prev and description items at fixed screen fractions so they hold
	/// their places at any resolution.
	/// </summary>
	void PositionForScreen()
	{
		// Reposition the back button
		GameObject guiCameraObject = GameObject.Find("GUICamera");
		Camera cam = guiCameraObject == null ? null : guiCameraObject.GetComponent<Camera>();
		if (cam == null)
			cam = Camera.main;
		
		// Back sits at 90% of width and height, next at the bottom right, prev at the bottom left
		// and the description at bottom centre.
		Vector2 screenPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.9f, Screen.height*0.9f, 0.0f));
		backButton.transform.position = new Vector3(screenPoint.x, screenPoint.y, backButton.transform.position.z);
		screenPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.9f, Screen.height*0.1f, 0.0f));
		nextButton.transform.position = new Vector3(screenPoint.x, screenPoint.y, nextButton.transform.position.z);
		screenPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.1f, Screen.height*0.1f, 0.0f));
		prevButton.transform.position = new Vector3(screenPoint.x, screenPoint.y, prevButton.transform.position.z);
		screenPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.1f, 0.0f));
		descriptionTextMesh.transform.position = new Vector3(screenPoint.x, screenPoint.y, descriptionTextMesh.transform.position.z);

	}
	
	public void SetupForAchievements(Achievement[] achievements, int pageNum)
	{
		currentPage = pageNum;
		// destroy any old badges 
		for (int i = badgeHolder.childCount; i > 0; --i)
		{
			GameObject child = badgeHolder.GetChild(i-1).gameObject;
			Destroy(child);
		}
		// make new badges
		for (int i = 0; i < numPerPage; i++)
		{
			// convert index to page index
			int index = pageNum * numPerPage + i;
			// check if we have run out of achievements
			if (index >= achievements.Length)
				continue;
			// get the col and row
			int rowIndex = i / numCols;
			int colIndex = i % numCols;
			
			// find the position for centering
			float x = UtilityFunctions.GetSpreadXPositionFromCentre(badgeWidth, colIndex, numCols, 0);
			float y = startY - rowIndex * badgeHeight;
			
			// create a badge
			GameObject newBadge = (GameObject)Instantiate(badgePrefab);
			newBadge.name = "AchBadge_" + achievements[index].title;
			newBadge.transform.parent = badgeHolder;
			newBadge.transform.localPosition = new Vector3(x, y, 0.0f);
			
			// setup for the achievement
			AchievementBadge badge = newBadge.GetComponent<AchievementBadge>();
			badge.SetupForAchievement(achievements[index]);
		}
		// check nav GUI - show if needed
		CheckNavGUI(DataModule.achievements.Length);
	
		// default the description
		ChangeDescriptionTextMesh(null);
	}
	/// <summary>
	/// Next is hidden once the following page would start at or past the end; prev is hidden on
	/// page 0.
	/// </summary>
	private void CheckNavGUI(int length)
	{
		// next button check
		if ((currentPage+1) * numPerPage >= length)
		{
			// too far
			nextButton.gameObject.SetActive(false);
		}
		else
		{
			nextButton.gameObject.SetActive(true);
		}
		// prev button check
		if (currentPage == 0)
		{
			// too far
			prevButton.gameObject.SetActive(false);
		}
		else
		{
			prevButton.gameObject.SetActive(true);
		}
		// get total page num
		int pages = Mathf.Max(1, Mathf.CeilToInt((float)length/numPerPage));
		// update the text mesh
		string pageText = Language.Get("ACHIEVEMENTS_PAGE");
		pageText = pageText.Replace("[%page]", "" + (currentPage + 1));
		pageText = pageText.Replace("[%total]", "" + pages);
		pageNumTextMesh.text = pageText;
	} 
	
	public void ChangeDescriptionTextMesh(Achievement achievement)
	{
		// Right-to-left text is left to overflow instead of wrapping.
		if (ArabicAlignment.IsRightToLeftLanguage())
			descriptionTextMesh.horizontalOverflow = HorizontalWrapMode.Overflow;
		else
			descriptionTextMesh.horizontalOverflow = HorizontalWrapMode.Wrap;
		if (achievement == null)
		{
			descriptionTextMesh.text = Language.Get("ACHIEVEMENTS_INSTRUCTIONS");
		}
		else
		{
			descriptionTextMesh.text = achievement.description;
		}
	}
	
	#region private
	void Back_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HideAchievements();
	}
	
	void Next_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		// go onto the next page
		int nextPage = currentPage+1;
		// reset of we are too far!
		if (currentPage * numPerPage > DataModule.achievements.Length - 1)
		{
			currentPage = 0;
		}
		SetupForAchievements(DataModule.achievements, nextPage);
	}
	
	void Prev_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		// go onto the prev page
		int previousPage = currentPage-1;
		// reset of we are too far!
		if (currentPage < 0)
		{
			currentPage = 0;
		}
		SetupForAchievements(DataModule.achievements, previousPage);
	}
	#endregion
}
