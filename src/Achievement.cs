/*
 * Holds one achievement: its localization keys, display texts, unlock flag, a numeric threshold
 * and an enemy type. Every constructor funnels into Initialise, which stores the raw keys and
 * builds the title, description and icon text through UpdateText, so the text can be rebuilt later
 * for another language. The two Test overloads unlock it at most once, either when a reported
 * amount reaches the threshold or when a reported enemy matches. SetUnlocked sets the flag
 * directly, for loading or clearing saved state.
 */
using UnityEngine;
using System;

public class Achievement
{
	/// <summary>
	/// Threshold for the numeric Test. Constructors without a value store -1, which makes any
	/// report of the matching type unlock it.
	/// </summary>
	private int value;
	/// <summary>
	/// Checked only by the enemy overload of Test; constructors without an enemy default it to
	/// Minion_Normal.
	/// </summary>
	private EnemyType enemyType;
	/// <summary>
	/// The raw localization keys are kept, not just the translated text, so UpdateText can
	/// translate them again.
	/// </summary>
	private string titleRaw;
	private string descriptionRaw;
	
    public Achievement (string aTitle, string aDescription, string aSpriteName, AchievementType aType)
	{
		Initialise(aTitle, aDescription, aSpriteName, aType, -1, EnemyType.Minion_Normal);
	}
	
	public Achievement (string aTitle, string aDescription, string aSpriteName, AchievementType aType, int aValue)
	{
		Initialise(aTitle, aDescription, aSpriteName, aType, aValue, EnemyType.Minion_Normal);
	}
	
	public Achievement (string aTitle, string aDescription, string aSpriteName, AchievementType aType, EnemyType anEnemyType)
	{
		Initialise(aTitle, aDescription, aSpriteName, aType, -1, anEnemyType);
	}
	
	public Achievement (string aTitle, string aDescription, string aSpriteName, AchievementType aType, int aValue, EnemyType anEnemyType)
	{
		Initialise(aTitle, aDescription, aSpriteName, aType, aValue, anEnemyType);
	}
	
	public bool unlocked {
		get; private set;
	} 
    
	public string title {
		get; private set;
	} 
    
	public string description {
		get; private set;
	}
    
	public string iconText {
		get; private set;
	}
    
	public string spriteName {
		get; private set;
	}
    
	public AchievementType type {
		get; private set;
	}
    
	
	private void Initialise(string aTitle, string aDescription, string aSpriteName, AchievementType aType, int aValue, EnemyType anEnemyType) {
		titleRaw = aTitle;
		descriptionRaw = aDescription;
		spriteName = aSpriteName;
		type = aType;
		value = aValue;
		enemyType = anEnemyType;
		
		UpdateText();
		// Always starts locked; saved locks are applied afterwards by
		// DataModule.LoadAchievementUnlocks.
		unlocked = false;
	}

	
	public void UpdateText() {
		title = MakeTitleText(titleRaw, value, type);
		description = MakeDescriptionText(descriptionRaw, value, type);
		iconText = MakeIconText(value, type);
	}
	
	/// <summary>
	/// Meters of 1000 or more switch to kilometers with integer division, so 2500 shows as 2 with
	/// the kilometer abbreviation. For right-to-left languages the abbreviation goes before the
	/// number. Minutes show as, e.g., 3:00, apples as the bare number, and every other type gets an
	/// empty string.
	/// </summary>
	private string MakeIconText(int aValue, AchievementType aType) {
		if (aType == AchievementType.MetersRan) {
			
			if (aValue < 1000) {
				if (ArabicAlignment.IsRightToLeftLanguage()) {
					return Language.Get("ABBREVIATION_METERS", 0f, true) + aValue;
				} else {
					return aValue + Language.Get("ABBREVIATION_METERS", 0f, true);
				}
			} else {
				if (ArabicAlignment.IsRightToLeftLanguage()) {
					return Language.Get("ABBREVIATION_KILOMETERS", 0f, true) + aValue/1000;
				} else {
					return aValue/1000 + Language.Get("ABBREVIATION_KILOMETERS", 0f, true);
				}
			}
		} else if (aType == AchievementType.MinutesPlayed) {
			return aValue + ":00";
		} else if (aType == AchievementType.ApplesCollected) {
			return string.Empty + aValue;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The [%unit] token is replaced only for distance achievements, with the same meter/kilometer
	/// split as the icon; titles of other types get only [%amount].
	/// </summary>
	private string MakeTitleText(string aTitle, int aValue, AchievementType aType) {
		string text = Language.Get(aTitle, 0f, true);
		
		if (aType == AchievementType.MetersRan) {
			
			if (aValue < 1000) {
				text = text.Replace("[%amount]", aValue.ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_METERS", 0f, true));
			} else {
				text = text.Replace("[%amount]", (aValue/1000).ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_KILOMETERS", 0f, true));
			}
			
		} else {
			text = text.Replace("[%amount]", aValue.ToString());
		}
		
		return text;
	}
	
	private string MakeDescriptionText(string aDescription, int aValue, AchievementType aType) {
		
		string text;
		
		if (aType == AchievementType.MetersRan) {
			text = Language.Get(aDescription, 0f, false);
			
			if (aValue < 1000) {
				text = text.Replace("[%amount]", aValue.ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_METERS", 0f, true));
			} else {
				text = text.Replace("[%amount]", (aValue/1000).ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_KILOMETERS", 0f, true));
			}
			
		} else if (aType == AchievementType.ApplesCollected) {
			text = Language.Get(aDescription, 0f, true);
			text = text.Replace("[%amount]", aValue.ToString());
		} else {
			text = Language.Get(aDescription, 180f, false);
			text = text.Replace("[%amount]", aValue.ToString());
		}
		
		return text;
	}
	
	/// <summary>
	/// Example: with a threshold of 500, a report of 499 returns false and 500 returns true. It
	/// returns true only on the call that flips the flag, so later calls return false and callers
	/// can announce each unlock once.
	/// </summary>
	public bool Test(AchievementType aType, int aValue) {
		if (type == aType && !unlocked) {
			if (value < 0 || aValue >= value) {
				unlocked = true;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Both the type and the enemy must match; the stored threshold plays no part here.
	/// </summary>
	public bool Test(AchievementType aType, EnemyType anEnemyType) {
		if (type == aType && enemyType == anEnemyType && !unlocked) {
			unlocked = true;
			return true;
		}
		return false;
	}
	
	public void SetUnlocked(bool isUnlocked) {
		unlocked = isUnlocked;
	}
}
