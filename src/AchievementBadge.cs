/*
 * Fills one achievement badge from an Achievement: its title, the same sprite on both button
 * faces, icon text with a placement chosen by type, and colours that differ for unlocked versus
 * locked badges and for apple badges. SetupForAchievement must run before View_Btn, because the
 * button hands the stored achievement on to the menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementBadge : MonoBehaviour {

    public Text titleText;
    public tk2dSprite onUpSprite;
    public tk2dSprite onDownSprite;
    public Text onIconText;
    public Outline onIconTextOutline;

    private Achievement myAchievement;

    public void SetupForAchievement (Achievement achievement) {
        myAchievement = achievement;

        titleText.text = achievement.title;
        onUpSprite.SetSprite(achievement.spriteName);
        onDownSprite.SetSprite(achievement.spriteName);


        onIconText.text = achievement.iconText;

        // Only three types get a placement. Any other type keeps the position and scale the icon
        // text already had, including values left from an earlier setup of the same badge.
        if (achievement.type == AchievementType.MetersRan) {
            onIconText.transform.localPosition = new Vector3(0, - 2.5f, 0);
            onIconText.transform.localScale = Vector3.one;
        }
        else if (achievement.type == AchievementType.MinutesPlayed) {
            onIconText.transform.localPosition = new Vector3(0, 0, 0);
            onIconText.transform.localScale = Vector3.one;
        }
        else if (achievement.type == AchievementType.ApplesCollected) {
            onIconText.transform.localPosition = new Vector3(0, 0, 0);
            onIconText.transform.localScale = Vector3.one * 2;
        }


        // Unlocked badges draw both sprites untinted, and locked ones are multiplied by 0.5 grey.
        // Apple badges swap the text and outline colours used by the other types.
        if (achievement.unlocked) {
            onUpSprite.color = new Color(1, 1, 1, 1);
            onDownSprite.color = new Color(1, 1, 1, 1);

            if (achievement.type != AchievementType.ApplesCollected) {
                onIconText.color = new Color(56 / 255f, 107 / 255f, 25 / 255f, 1);
                onIconTextOutline.effectColor = new Color(1, 1, 1);
            }
            else {
                onIconText.color = new Color(1, 1, 1);
                onIconTextOutline.effectColor = new Color(56 / 255f, 107 / 255f, 25 / 255f, 1);
            }
        }
        else {
            onUpSprite.color = new Color(0.5f, 0.5f, 0.5f, 1);
            onDownSprite.color = new Color(0.5f, 0.5f, 0.5f, 1);

            if (achievement.type != AchievementType.ApplesCollected) {
                onIconText.color = new Color(55 / 255f, 70 / 255f, 41 / 255f, 1);
                onIconTextOutline.effectColor = new Color(0.5f, 0.5f, 0.5f);
            }
            else {
                onIconText.color = new Color(0.5f, 0.5f, 0.5f);
                onIconTextOutline.effectColor = new Color(55 / 255f, 70 / 255f, 41 / 255f, 1);
            }
        }

        // Right-to-left titles overflow horizontally instead of wrapping.
        if (ArabicAlignment.IsRightToLeftLanguage()) {
            titleText.horizontalOverflow = HorizontalWrapMode.Overflow;
        }
        else {
            titleText.horizontalOverflow = HorizontalWrapMode.Wrap;
        }



    }

    /// <summary>
    /// Reads the achievement stored by SetupForAchievement, which is null until that method has
    /// been called.
    /// </summary>
    void View_Btn () {
        MenuManager.Instance.UpdateAchievementScreen(myAchievement);
    }
	
}
