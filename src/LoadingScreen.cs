/*
 * Shows a loading screen with a localised percentage while a scene loads asynchronously; LoadLevel
 * activates the object and starts the load, and Update then reports its progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
	public Text loadingTextMesh;
	public tk2dSprite logoSprite;
	public tk2dSprite arabicLogoIcon;
	private AsyncOperation loadOp;
	
	void Start()
	{
		if (Language.CurrentLanguage() == LanguageCode.AR)
		{
			// Arabic uses a variant of the same logo sprite named with an _ar suffix.
			logoSprite.SetSprite(logoSprite.GetCurrentSpriteDef().name + "_ar");
			arabicLogoIcon.transform.localPosition = new Vector3(189f, 104f, arabicLogoIcon.transform.localPosition.z);
			arabicLogoIcon.scale = new Vector3(350f, 350f, arabicLogoIcon.scale.z);
		}
		ScaleForScreen();
	}
	
	void Update()
	{
		if (GameBalancing.dynamicScreenPos)
		{
			ScaleForScreen();
		}
		
		if (loadOp != null)
		{
			// Update the loading percent here
			string loadText = Language.Get("SPLASH_LOADING_PERCENT");
			// A progress of 0.456 becomes 46, which is substituted for [%amount] in the localised
			// template.
			loadText = loadText.Replace("[%amount]", "" + Mathf.RoundToInt(loadOp.progress*100));
			loadingTextMesh.text = loadText;
		}
	}
	
	void ScaleForScreen()
	{
		
	}
	
	public void LoadLevel(string levelName)
	{
		gameObject.SetActive(true);
		loadOp = Application.LoadLevelAsync(levelName);
	}
	
	IEnumerator LoadALevel(string levelName)
	{
		loadOp = Application.LoadLevelAsync(levelName);
		// Wait until done
		yield return loadOp;
		
		// Routine is done
	}
}
