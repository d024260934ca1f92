/*
 * Holds one level's menu and store metadata plus its persisted progress. SetupFromAsset picks the
 * platform's purchase ID and builds the save-key prefix. It then loads the high score, high
 * distance and last distance through SaveModule and resolves the level's state from initialState
 * and the saved purchase flag. Every load and save passes saveTagPrefix, so SetupFromAsset has to
 * run first. Until it does, the prefix is empty and calls hit the unprefixed keys, the same ones
 * Candyland uses. The text helpers fill localized templates from these values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelMeta : ScriptableObject
{
	[SerializeField]
	public LevelType levelType;
	[SerializeField]
	public string levelDisplayName;
	[SerializeField]
	public string levelAssetName;
	[SerializeField]
	public Vector2 highDistanceTextPos = Vector2.zero;
	[SerializeField]
	public Vector2 highDistanceTitleTextPos = Vector2.zero;
	[SerializeField]
	public string iapProductIDApple;
	[SerializeField]
	public string iapProductIDAndroid;
	/// <summary>
	/// Unset until SetupFromAsset copies in the Android or Apple ID, depending on the running
	/// platform.
	/// </summary>
	public string iapProductID{ get; private set; }
	[SerializeField]
	public LevelState initialState;
	public int highscore;
	public int highDistance;
	public int lastDistance;
	[SerializeField]
	public float menuScoreMarkerXMin;
	[SerializeField]
	public float menuScoreMarkerXMax;
	[SerializeField]
	public float highDistanceTexAngle;
	[SerializeField]
	public LevelType levelTypeUnlocked;
	[SerializeField]
	public int metersToUnlock = 3000;

	public LevelState levelState;

	/// <summary>
	/// Prepended to every SaveModule tag for this level, which keeps each level's saved values
	/// apart.
	/// </summary>
	private string saveTagPrefix = string.Empty;

	public void SetupFromAsset()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			iapProductID = iapProductIDAndroid;
		}
		else
		{
			iapProductID = iapProductIDApple;
		}

		// Candyland uses an empty prefix, so its keys stay the unprefixed ones. Other levels get keys
		// such as "Desert_highScoreTag".
		if (levelType == LevelType.Candyland)
		{
			saveTagPrefix = string.Empty;
		}
		else
		{
			saveTagPrefix = string.Empty + levelType + "_";
		}
		LoadHighScore();
		LoadHighDistance();
		LoadLastDistance();
		// ComingSoon and Available are taken as they stand. Any other initial state uses the saved
		// purchase flag: bought gives Available, otherwise Locked.
		if (initialState == LevelState.ComingSoon)
		{
			levelState = LevelState.ComingSoon;
		}
		else if (initialState == LevelState.Available)
		{
			levelState = LevelState.Available;
		}
		else
		{
			bool hasBought = SaveModule.LoadHasBoughtLevel(saveTagPrefix);
			levelState = hasBought ? LevelState.Available : LevelState.Locked;
		}
		// The quickUnlockMeters switch replaces any positive threshold with 400. A threshold of 0
		// or less is left alone, so a level with no unlock distance keeps none.
		if (metersToUnlock > 0 &&
			GameBalancing.quickUnlockMeters)
		{
			metersToUnlock = 400;
		}
		Debug.Log("LevelMeta " + levelType + " has state: '" + levelState + "' and loaded highScore: " + highscore + 
		          ", highDistance: " + highDistance +
		          ", lastDistance: " + lastDistance +
		          ", iapProductID: '" + iapProductID + "'");
	}

	public void LoadHighScore()
	{
		highscore = SaveModule.LoadHighScore(saveTagPrefix);
	}

	/// <summary>
	/// Overwrites and persists immediately without comparing to the old value; the caller decides
	/// whether the score is a new best.
	/// </summary>
	public void NewHighScore(int newScore)
	{
		highscore = newScore;
		SaveModule.SaveHighScore(highscore, saveTagPrefix);
	}

	public void LoadHighDistance()
	{
		highDistance = SaveModule.LoadHighDistance(saveTagPrefix);
	}

	public void NewHighDistance(int newDistance)
	{
		highDistance = newDistance;
		SaveModule.SaveHighDistance(highDistance, saveTagPrefix);
	}

	public void LoadLastDistance()
	{
		lastDistance = SaveModule.LoadLastDistance(saveTagPrefix);
	}

	public void NewLastDistance(int newDistance)
	{
		lastDistance = newDistance;
		SaveModule.SaveLastDistance(lastDistance, saveTagPrefix);
	}

	/// <summary>
	/// Writes zeros instead of deleting the saved entries, and leaves the level state and purchase
	/// flag untouched.
	/// </summary>
	public void ClearData()
	{
		NewHighScore(0);
		NewHighDistance(0);
		NewLastDistance(0);
	}

	/// <summary>
	/// Persisting the purchase flag means the next SetupFromAsset resolves a Locked-initial level
	/// as Available. ComingSoon levels are refused before anything changes.
	/// </summary>
	public void UnlockLevel()
	{
		if (levelState == LevelState.ComingSoon)
		{
			Debug.LogWarning("Trying to unlock a coming soon level! " + name);
			return;
		}
		levelState = LevelState.Available;
		SaveModule.SaveHasBoughtLevel(true, saveTagPrefix);
	}

	/// <summary>
	/// Both branches fill the same placeholders. A distance of 0 or below always prints as 0, so -5
	/// shows "0".
	/// </summary>
	public string GetHighDistanceText(bool menu = false)
	{
		string result = menu ? Language.Get("MENU_BEST_DISTANCE") : Language.Get("GAME_MARKER_YOUR_BEST_VALUE");
		if (highDistance <= 0 )
		{
			result = result.Replace("[%amount]", "0");
			result = result.Replace("[%unit]", Language.Get("ABBREVIATION_METERS"));
		}
		else
		{
			result = result.Replace("[%amount]", "" + highDistance);
			result = result.Replace("[%unit]", Language.Get("ABBREVIATION_METERS"));
		}
		return result;
	}

	/// <summary>
	/// Returns empty when there is no unlock target, when the threshold is 0 or less, or when the
	/// target level is no longer Locked.
	/// </summary>
	public string GetUnlockDistanceText()
	{
		if (metersToUnlock <= 0 ||
			levelTypeUnlocked == LevelType.None)
		{
			return string.Empty;
		}

		LevelMeta nextLevel = DataModule.Instance(false).GetMetaForLevelType(levelTypeUnlocked);
		if (nextLevel.levelState != LevelState.Locked)
		{
			return string.Empty;
		}

		string result = Language.Get("MENU_UNLOCK_DISTANCE");
		// In right-to-left languages the colour tag opens at the unit and closes after the amount,
		// the reverse of the left-to-right branch. This keeps the red span wrapped around both
		// parts of the text.
		if (ArabicAlignment.IsRightToLeftLanguage())
		{
			result = result.Replace("[%unit]", "<color=#ff0000ff>" + Language.Get("ABBREVIATION_METERS"));
			result = result.Replace("[%amount]", metersToUnlock + "</color>");
		}
		else
		{
			result = result.Replace("[%amount]", "<color=#ff0000ff>" + metersToUnlock);
			result = result.Replace("[%unit]", Language.Get("ABBREVIATION_METERS") + "</color>");
		}
		return result;
	}
}
