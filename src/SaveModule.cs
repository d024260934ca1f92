/*
 * Static load and save calls for player settings and progress, backed by ES2. Every value lives as
 * a tagged entry in one data file. Each Load first checks that the tag exists and returns a fixed
 * default if it doesn't, so a fresh install never reads a missing entry. Per-level and
 * per-character values take a caller-supplied prefix in front of the tag.
 */
using UnityEngine;

public class SaveModule : MonoBehaviour
{
	/// <summary>
	/// These strings are the stored key names. Renaming one makes existing saves unreachable, and
	/// loads then fall back to their defaults.
	/// </summary>
	private static string musicOnTag = "musicOnTag";
	private static string sfxOnTag = "sfxOnTag";
	private static string vibrationOnTag = "vibrationOnTag";
	private static string highScoreTag = "highScoreTag";
	private static string highDistanceTag = "highDistanceTag";
	private static string lastDistanceTag = "lastDistanceTag";
	private static string nameTag = "nameTag";
	private static string numPlaysTag = "numPlaysTag";
	private static string achievementLocksTag = "achievementLocksTag";
	private static string totalApplesTag = "totalApplesTag";
	private static string megaDatesTag = "megaDatesTag";
	private static string nextRateUsNumPlaysTag = "nextRateUsNumPlaysTag";
	private static string hasBoughtLevelTag = "hasBoughtLevelTag";
	private static string hasBoughtCharacterTag = "hasBoughtCharacterTag";
	private static string GetGeneralDataFolder()
	{
		return "";
	}
	private static string GetGeneralDataFile()
	{
		return GetGeneralDataFolder() + "GeneralData.txt";
	}
	/// <summary>
	/// Appends ?tag= and the tag to the data file path, so all values share one file and differ
	/// only by tag.
	/// </summary>
	private static string GetGeneralDataTagPath(string tag)
	{
		return GetGeneralDataFile() + "?tag="+tag;
	}

	public static void SaveSFX(bool on)
	{
		ES2.Save<bool>(on, GetGeneralDataTagPath(sfxOnTag));
	}

	/// <summary>
	/// Sound, music and vibration all default to on when nothing has been saved yet.
	/// </summary>
	public static bool LoadSFX()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(sfxOnTag)))
		{
			return true;
		}
		return ES2.Load<bool>(GetGeneralDataTagPath(sfxOnTag));
	}

	public static void SaveMusic(bool on)
	{
		ES2.Save<bool>(on, GetGeneralDataTagPath(musicOnTag));
	}

	public static bool LoadMusic()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(musicOnTag)))
		{
			return true;
		}
		return ES2.Load<bool>(GetGeneralDataTagPath(musicOnTag));
	}

	public static void SaveVibration(bool on)
	{
		ES2.Save<bool>(on, GetGeneralDataTagPath(vibrationOnTag));
	}

	public static bool LoadVibration()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(vibrationOnTag)))
		{
			return true;
		}
		return ES2.Load<bool>(GetGeneralDataTagPath(vibrationOnTag));
	}

	public static void SaveName(string name)
	{
		ES2.Save<string>(name, GetGeneralDataTagPath(nameTag));
	}
	
	/// <summary>
	/// A player who never saved a name gets an empty string.
	/// </summary>
	public static string LoadName()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(nameTag)))
		{
			return string.Empty;
		}
		return ES2.Load<string>(GetGeneralDataTagPath(nameTag));
	}

	public static void SaveTotalApples(int totalApples)
	{
		ES2.Save<int>(totalApples, GetGeneralDataTagPath(totalApplesTag));
	}

	/// <summary>
	/// Apple, mega date and play counters start at 0 when never saved.
	/// </summary>
	public static int LoadTotalApples()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(totalApplesTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(totalApplesTag));
	}

	public static void SaveMegaDates(int megaDates)
	{
		ES2.Save<int>(megaDates, GetGeneralDataTagPath(megaDatesTag));
	}

	public static int LoadMegaDates()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(megaDatesTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(megaDatesTag));
	}

	public static void SaveNumPlays(int numPlays)
	{
		ES2.Save<int>(numPlays, GetGeneralDataTagPath(numPlaysTag));
	}

	public static int LoadNumPlays()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(numPlaysTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(numPlaysTag));
	}

	public static void SaveNextRateUsPlays(int nextRateUsNumPlays)
	{
		ES2.Save<int>(nextRateUsNumPlays, GetGeneralDataTagPath(nextRateUsNumPlaysTag));
	}

	/// <summary>
	/// When never saved, this returns GameBalancing.rateUsGamePeriod instead of 0, so the first
	/// prompt threshold comes from balancing.
	/// </summary>
	public static int LoadNextRateUsPlays()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(nextRateUsNumPlaysTag)))
		{
			return GameBalancing.rateUsGamePeriod;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(nextRateUsNumPlaysTag));
	}

	/// <summary>
	/// The whole array is written under one tag and read back with LoadArray.
	/// </summary>
	public static void SaveAchievementUnlocks(bool[] unlocks)
	{
		ES2.Save<bool>(unlocks, GetGeneralDataTagPath(achievementLocksTag));
	}
	
	public static bool[] LoadAchievementUnlocks()
	{
		if (!ES2.Exists(GetGeneralDataTagPath(achievementLocksTag)))
		{
			// With nothing saved, callers get a zero-length array and must cope with fewer entries
			// than they expect.
			return new bool[] { };
		}
		return ES2.LoadArray<bool>(GetGeneralDataTagPath(achievementLocksTag));
	}

	/// <summary>
	/// The prefix keeps levels apart: "Desert_" plus highScoreTag is stored as Desert_highScoreTag.
	/// </summary>
	public static void SaveHighScore(int score, string prefix)
	{
		ES2.Save<int>(score, GetGeneralDataTagPath(prefix+highScoreTag));
	}

	public static int LoadHighScore(string prefix)
	{
		if (!ES2.Exists(GetGeneralDataTagPath(prefix + highScoreTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(prefix + highScoreTag));
	}

	public static void SaveHighDistance(int distance, string prefix)
	{
		ES2.Save<int>(distance, GetGeneralDataTagPath(prefix + highDistanceTag));
	}

	public static int LoadHighDistance(string prefix)
	{
		if (!ES2.Exists(GetGeneralDataTagPath(prefix + highDistanceTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(prefix + highDistanceTag));
	}

	public static void SaveLastDistance(int distance, string prefix)
	{
		ES2.Save<int>(distance, GetGeneralDataTagPath(prefix+lastDistanceTag));
	}
	
	public static int LoadLastDistance(string prefix)
	{
		if (!ES2.Exists(GetGeneralDataTagPath(prefix + lastDistanceTag)))
		{
			return 0;
		}
		return ES2.Load<int>(GetGeneralDataTagPath(prefix + lastDistanceTag));
	}

	public static void SaveHasBoughtLevel(bool has, string prefix)
	{
		ES2.Save<bool>(has, GetGeneralDataTagPath(prefix + hasBoughtLevelTag));
	}

	/// <summary>
	/// Purchase flags default to false, which makes LevelMeta treat a Locked-initial level as still
	/// locked.
	/// </summary>
	public static bool LoadHasBoughtLevel(string prefix)
	{
		if (!ES2.Exists(GetGeneralDataTagPath(prefix + hasBoughtLevelTag)))
		{
			return false;
		}
		return ES2.Load<bool>(GetGeneralDataTagPath(prefix + hasBoughtLevelTag));
	}

	public static void SaveHasBoughtCharacter(bool has, string prefix)
	{
		ES2.Save<bool>(has, GetGeneralDataTagPath(prefix + hasBoughtCharacterTag));
	}
	
	public static bool LoadHasBoughtCharacter(string prefix)
	{
		if (!ES2.Exists(GetGeneralDataTagPath(prefix + hasBoughtCharacterTag)))
		{
			return false;
		}
		return ES2.Load<bool>(GetGeneralDataTagPath(prefix + hasBoughtCharacterTag));
	}
}
