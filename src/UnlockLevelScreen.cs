/*
 * Unlock celebration for a level. SetupForLevel shows the localized, upper-cased name of that
 * level and shrinks three text lines to zero. The lines then scale back to full size one after
 * another, each tween starting from the previous one's completion callback. Three seconds after
 * the last tween ends, the screen asks the menu manager to hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockLevelScreen : MonoBehaviour {

	public Text levelNameTextMesh;

	public Transform congratulationTextTransform;
	public Transform youveUnlockedTextTransform;
	public Transform levelNameTextTransform;
	
	/// <summary>
	/// Each of the three steps lasts 0.4 s, so all the text is showing 1.2 s after setup and the
	/// hide is requested at about 4.2 s.
	/// </summary>
	private float animationDuration = 0.4f;

	void Start () {
	
	}

	public void SetupForLevel(LevelType levelType)
	{
		LevelMeta levelMeta = DataModule.Instance().GetMetaForLevelType(levelType);

		levelNameTextMesh.text = Language.Get(levelMeta.levelDisplayName).ToUpper();

		congratulationTextTransform.localScale = Vector3.zero;
		youveUnlockedTextTransform.localScale = Vector3.zero;
		levelNameTextTransform.localScale = Vector3.zero;

		LeanTween.scale(congratulationTextTransform.gameObject, new Vector3(1,1,1), animationDuration).setEase(LeanTweenType.easeOutSine).setOnComplete(CongratsAnimComplete);

	}

	private void CongratsAnimComplete()
	{
		LeanTween.scale(youveUnlockedTextTransform.gameObject, new Vector3(1,1,1), animationDuration).setEase(LeanTweenType.easeOutSine).setOnComplete(YouveUnlockedAnimComplete);
	}

	private void YouveUnlockedAnimComplete()
	{
		LeanTween.scale(levelNameTextTransform.gameObject, new Vector3(1,1,1), animationDuration).setEase(LeanTweenType.easeOutSine).setOnComplete(AllAnimationComplete);
	}

	private void AllAnimationComplete()
	{
		// Invoke by method name, so renaming LeaveScreen stops the screen from closing without a
		// compile error.
		Invoke("LeaveScreen", 3.0f);
	}

	private void LeaveScreen()
	{
		MenuManager.Instance.HideUnlockScreen();
	}
}
