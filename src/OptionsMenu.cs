/*
 * Runs the options popup: it lays out its buttons against the screen edges, hosts the shared
 * toggle row, and handles the back, clear data, restore purchases and language buttons. The
 * language button flips between English and Arabic, then refreshes text and right-to-left layout
 * across the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
	public Text titleText;
	public OptionsToggles optionsToggles;
	public GameObject restorePurchasesButton;
	public GameObject languageButton;
	public GameObject closeButton;
	public MainMenu mainMenu;
	public tk2dUIToggleButton langugeToggle;
	public GameObject regularHUDCanvas;
	public GameObject level2MenuCanvas;

	void Awake()
	{
		// Restore purchases is offered only on the iPhone player.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			restorePurchasesButton.gameObject.SetActive(true);
		}
		else
		{
			restorePurchasesButton.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		PositionForScreen();
		optionsToggles.Setup(true);
		langugeToggle.IsOn = ArabicAlignment.IsRightToLeftLanguage();
	}	
	
	// Update is called once per frame
	void Update () 
	{
		if (GameBalancing.dynamicScreenPos)
		{
			PositionForScreen();
		}
	}	
	
	void PositionForScreen()
	{
		// Requires an object named GUICamera with a Camera component.
		Camera cam = GameObject.Find("GUICamera").gameObject.GetComponent<Camera>();
		Vector2 fromScreenPoint;
		
		fromScreenPoint = cam.ScreenToWorldPoint(GameBalancing.BackButtonScreenPos());
		// Only the x of the converted point is used; each button keeps its designed height and
		// depth.
		closeButton.transform.position = new Vector3(fromScreenPoint.x, closeButton.transform.position.y, closeButton.transform.position.z);
		
		fromScreenPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.09f, Screen.height*0.88f, 0.0f));
		languageButton.transform.position = new Vector3(fromScreenPoint.x, languageButton.transform.position.y, languageButton.transform.position.z);
	}
	
	public void Setup()
	{
		optionsToggles.Setup(true);
	}
	
	#region private
	void Back_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MenuManager.Instance.HideOptions();
	}
	
	void ClearData_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		DataModule.Instance(false).ClearData();
	}
	
	void RestorePurchases_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		MainMenu.Instance.RestorePurchases();
		MenuManager.Instance.HideOptions();
	}
	
	void Language_Btn()
	{
		AudioController.Play(DataModule.buttonSFXName);
		if (ArabicAlignment.IsRightToLeftLanguage())
		{
			// Only two languages are cycled: any right-to-left language goes to English, anything
			// else goes to Arabic.
			Language.SwitchLanguage(LanguageCode.EN);
		}
		else
		{
			Language.SwitchLanguage(LanguageCode.AR);
		}
		
		Debug.Log("SWITCHED LANGUAGE to " + Language.CurrentLanguage());
		
		// Text is refreshed after the switch so that Language.Get returns strings in the new
		// language.
		titleText.text = Language.Get("OPTIONS_TITLE");
		mainMenu.UpdateLanguage();
		optionsToggles.UpdateLanguage();
		
		DataModule.Instance(false).UpdateLanguage();
		
		if (ArabicAlignment.IsRightToLeftLanguage())
		{
			// Both canvases are mirrored in the direction of the new language, so the layout
			// matches the text direction.
			ArabicAlignment.MakeAllAdjustments(regularHUDCanvas.gameObject);
			ArabicAlignment.MakeAllAdjustments(level2MenuCanvas.gameObject);
		}
		else
		{
			ArabicAlignment.MakeAllAdjustmentsReverse(regularHUDCanvas.gameObject);
			ArabicAlignment.MakeAllAdjustmentsReverse(level2MenuCanvas.gameObject);
		}
	}
	#endregion
}
