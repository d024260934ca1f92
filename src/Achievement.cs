using UnityEngine;
using System;

/// <summary>
/// An achievement unlocks either when a reported value reaches its threshold or when a given enemy
/// type is hit; texts are rebuilt from localization keys on language change.
/// </summary>
public class Achievement
{
	private int value;
	private EnemyType enemyType;
	private string titleRaw;
	private string descriptionRaw;
	
    public Achievement (string t, string d, string sn, AchievementType ty)
	{
		Initialise(t, d, sn, ty, -1, EnemyType.Minion_Normal);
	}
	
	public Achievement (string t, string d, string sn, AchievementType ty, int v)
	{
		Initialise(t, d, sn, ty, v, EnemyType.Minion_Normal);
	}
	
	public Achievement (string t, string d, string sn, AchievementType ty, EnemyType ev)
	{
		Initialise(t, d, sn, ty, -1, ev);
	}
	
	public Achievement (string t, string d, string sn, AchievementType ty, int v, EnemyType ev)
	{
		Initialise(t, d, sn, ty, v, ev);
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
    
	
	private void Initialise(string t, string d, string sn, AchievementType ty, int v, EnemyType ev) {
		titleRaw = t;
		descriptionRaw = d;
		spriteName = sn;
		type = ty;
		// -1 means no threshold, so the int Test unlocks on the first matching type whatever value
		// is reported.
		value = v;
		enemyType = ev;
		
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
	
	private string MakeIconText(int v, AchievementType ty) {
		if (ty == AchievementType.MetersRan) {
			
			// Thresholds of 1000 and above are shown in whole kilometers using integer division,
			// e.g. 2500 shows as 2 km.
			if (v < 1000) {
				// Right-to-left languages put the unit before the number.
				if (ArabicAlignment.IsRightToLeftLanguage()) {
					return Language.Get("ABBREVIATION_METERS", 0f, true) + v;
				} else {
					return v + Language.Get("ABBREVIATION_METERS", 0f, true);
				}
			} else {
				if (ArabicAlignment.IsRightToLeftLanguage()) {
					return Language.Get("ABBREVIATION_KILOMETERS", 0f, true) + v/1000;
				} else {
					return v/1000 + Language.Get("ABBREVIATION_KILOMETERS", 0f, true);
				}
			}
		} else if (ty == AchievementType.MinutesPlayed) {
			// Minutes are shown as a clock face, e.g. 3 becomes "3:00".
			return v + ":00";
		} else if (ty == AchievementType.ApplesCollected) {
			return string.Empty + v;
		}
		
		return string.Empty;
	}
	
	private string MakeTitleText(string t, int v, AchievementType ty) {
		string text = Language.Get(t, 0f, true);
		
		if (ty == AchievementType.MetersRan) {
			
			if (v < 1000) {
				text = text.Replace("[%amount]", v.ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_METERS", 0f, true));
			} else {
				text = text.Replace("[%amount]", (v/1000).ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_KILOMETERS", 0f, true));
			}
			
		} else {
			text = text.Replace("[%amount]", v.ToString());
		}
		
		return text;
	}
	
	private string MakeDescriptionText(string d, int v, AchievementType ty) {
		
		string text;
		
		if (ty == AchievementType.MetersRan) {
			text = Language.Get(d, 0f, false);
			
			if (v < 1000) {
				text = text.Replace("[%amount]", v.ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_METERS", 0f, true));
			} else {
				text = text.Replace("[%amount]", (v/1000).ToString());
				text = text.Replace("[%unit]", Language.Get("ABBREVIATION_KILOMETERS", 0f, true));
			}
			
		} else if (ty == AchievementType.ApplesCollected) {
			text = Language.Get(d, 0f, true);
			text = text.Replace("[%amount]", v.ToString());
		} else {
			// The 180 passed here differs from the 0 used for other texts; it is forwarded
			// unchanged to Language.Get.
			text = Language.Get(d, 180f, false);
			text = text.Replace("[%amount]", v.ToString());
		}
		
		return text;
	}
	
	public bool Test(AchievementType t, int val) {
		if (type == t && !unlocked) {
			// Reaching the threshold exactly counts, e.g. 500 meters unlocks the 500 meter
			// achievement.
			if (value < 0 || val >= value) {
				unlocked = true;
				return true;
			}
		}
		return false;
	}
	
	public bool Test(AchievementType t, EnemyType et) {
		// Only the achievement whose enemy type matches unlocks; the int value is ignored here.
		if (type == t && enemyType == et && !unlocked) {
			unlocked = true;
			return true;
		}
		return false;
	}
	
	public void SetUnlocked(bool isUnlocked) {
		unlocked = isUnlocked;
	}
}
