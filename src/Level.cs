/*
 * Holds one level's asset data: background prefabs and layout numbers, the minion list, sprite
 * collections and board offsets. Each GetXForBackgroundType method maps a BackroundType to the
 * matching field. Stars and Planets get fixed constants instead of fields. For an unlisted type,
 * the prefab, sprite ID, scale and Y lookups log a warning and return null or 0. The spread and
 * separation lookups fall back to 1 and 0 without a warning.
 */
using UnityEngine;

[System.Serializable]
public class Level : ScriptableObject
{
	[SerializeField]
	public LevelType levelType;
	[SerializeField]
	public GameObject backMountainsPrefab;
	[SerializeField]
	public GameObject frontMountainsPrefab;
	[SerializeField]
	public GameObject hillsPrefab;
	[SerializeField]
	public GameObject cloudsPrefab;
	[SerializeField]
	public GameObject tiledSkyPrefab;
	[SerializeField]
	public GameObject sunPrefab;
	[SerializeField]
	public GameObject starsPrefab;
	[SerializeField]
	public GameObject planetsPrefab;
	/// <summary>
	/// Each count feeds GetMaxSpriteIDForBackgroundType, which returns the count minus one as an
	/// inclusive maximum.
	/// </summary>
	[SerializeField]
	public int numBackMountains = 2;
	[SerializeField]
	public int numFrontMountains = 2;
	[SerializeField]
	public int numHills = 5;
	[SerializeField]
	public int numClouds = 3;
	/// <summary>
	/// Returned by GetSpriteScaleForBackgroundType for the matching type.
	/// </summary>
	[SerializeField]
	public float backMountainsSpriteScale = 520;
	[SerializeField]
	public float frontMountainsSpriteScale = 600;
	[SerializeField]
	public float hillsSpriteScale = 800;
	[SerializeField]
	public float cloudsSpriteScale = 350;
	/// <summary>
	/// Returned by GetYForBackgroundType for the matching type.
	/// </summary>
	[SerializeField]
	public float backMountainsY = -190;
	[SerializeField]
	public float frontMountainsY = -280;
	[SerializeField]
	public float hillsY = -280;
	[SerializeField]
	public float cloudsY = 350;
	/// <summary>
	/// Returned by GetSpreadFactorForBackgroundType. The default of 1 is also the fallback for
	/// unlisted types.
	/// </summary>
	[SerializeField]
	public float backMountainSpreadFactor = 1.0f;
	[SerializeField]
	public float frontMountainSpreadFactor = 1.0f;
	[SerializeField]
	public float hillsSpreadFactor = 1.0f;
	[SerializeField]
	public float cloudsSpreadFactor = 1.0f;
	/// <summary>
	/// Returned by GetFixedSeperationForBackgroundType. These stay 0 unless the asset sets them.
	/// </summary>
	[SerializeField]
	public float backMountainFixedSeperation;
	[SerializeField]
	public float frontMountainFixedSeperation;
	[SerializeField]
	public float hillsFixedSeperation;
	[SerializeField]
	public float cloudsFixedSeperation;
	/// <summary>
	/// GetMinionIndexForChance yields indices 0 to 3. An index past the end of this array makes
	/// GetMinionForIndex log an error and return null.
	/// </summary>
	[SerializeField]
	public LevelEnemy[] levelMinions;
	[SerializeField]
	public int numForegroundMiddleBlocks = 1;
	[SerializeField]
	public int numForegroundFloatingMiddleBlocks = 1;
	[SerializeField]
	public tk2dSpriteCollectionData foregroundBlocksSpriteCollectionData;
	[SerializeField]
	public tk2dSpriteCollectionData gameGUISpriteCollectionData;
	[SerializeField]
	public Vector2 blankBoardOffset = Vector2.zero;
	[SerializeField]
	public Vector2 optionsBoardOffset = Vector2.zero;
	[SerializeField]
	public Vector2 resultsBoardOffset = Vector2.zero;
	[SerializeField]
	public Vector2 achievementsBoardOffset = Vector2.zero;
	[SerializeField]
	public float backMountainScaleVarFactor = 1.0f;
	[SerializeField]
	public Color resultsValueTextColor = Color.white;

	[SerializeField]
	public Vector3 distanceMarkerColliderCenter;
	[SerializeField]
	public Vector3 distanceMarkerColliderSize;
	[SerializeField]
	public float trainingMinionDistance;
	[SerializeField]
	public bool lakesAreGaps;

	public void SetupFromAsset()
	{
	}

	/// <summary>
	/// An out-of-range index is reported with an error log and a null return instead of an
	/// exception, so callers must handle null.
	/// </summary>
	public LevelEnemy GetMinionForIndex(int index)
	{
		if (index < 0 ||
			index >= levelMinions.Length)
		{
			Debug.LogError("Could not find levelMinion for index:" + index);
			return null;
		}
		return levelMinions[index];
	}

	/// <summary>
	/// Buckets a chance value in groups of three: 0–2 gives 0, 3–5 gives 1, and 6–8 gives 2.
	/// Everything else, including negative values and 9 or more, gives 3. For example, 7 gives 2
	/// and -1 gives 3.
	/// </summary>
	public int GetMinionIndexForChance(int objectTypeChance)
	{
		int result = 0;
		if (objectTypeChance >= 0 &&
			objectTypeChance <= 2)
		{
			result = 0;
		}
		else if (objectTypeChance >= 3 &&
			objectTypeChance <= 5)
		{
			result = 1;
		}
		else if (objectTypeChance >= 6 &&
			objectTypeChance <= 8)
		{
			result = 2;
		}
		else
		{
			result = 3;
		}
		return result;
	}

	/// <summary>
	/// Only six types have a prefab here; tiledSkyPrefab and sunPrefab are never returned by this
	/// lookup.
	/// </summary>
	public GameObject GetPrefabForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.BackMountains)
		{
			return backMountainsPrefab;
		}
		if (backgroundType == BackroundType.FrontMountains)
		{
			return frontMountainsPrefab;
		}
		if (backgroundType == BackroundType.Clouds)
		{
			return cloudsPrefab;
		}
		if (backgroundType == BackroundType.Hills)
		{
			return hillsPrefab;
		}
		if (backgroundType == BackroundType.Stars)
		{
			return starsPrefab;
		}
		if (backgroundType == BackroundType.Planets)
		{
			return planetsPrefab;
		}
		Debug.LogWarning("Unexpected background type:" + backgroundType);
		return null;
	}

	/// <summary>
	/// The result is the highest valid sprite ID, not a count: numHills of 5 gives 4, and a count
	/// of 0 gives -1. Stars and Planets use fixed maxima.
	/// </summary>
	public int GetMaxSpriteIDForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.Clouds)
		{
			return numClouds - 1;
		}else if (backgroundType == BackroundType.BackMountains)
		{
			return numBackMountains - 1;
		}
		else if (backgroundType == BackroundType.FrontMountains)
		{
			return numFrontMountains - 1;
		}
		else if (backgroundType == BackroundType.Hills)
		{
			return numHills - 1;
		}
		else if (backgroundType == BackroundType.Stars)
		{
			return 0;
		}
		else if (backgroundType == BackroundType.Planets)
		{
			return 3;
		}
		Debug.LogWarning("Unexpected background type:" + backgroundType);
		return 0;
	}

	/// <summary>
	/// Stars and Planets use fixed scales instead of asset fields. An unlisted type gets 0 plus a
	/// warning.
	/// </summary>
	public float GetSpriteScaleForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.BackMountains)
		{
			return backMountainsSpriteScale;
		}
		else if (backgroundType == BackroundType.FrontMountains)
		{
			return frontMountainsSpriteScale;
		}
		else if (backgroundType == BackroundType.Hills)
		{
			return hillsSpriteScale;
		}
		else if (backgroundType == BackroundType.Clouds)
		{
			return cloudsSpriteScale;
		}
		else if (backgroundType == BackroundType.Stars)
		{
			return 1000;
		}
		else if (backgroundType == BackroundType.Planets)
		{
			return 400;
		}
		Debug.LogWarning("Unexpected background type:" + backgroundType);
		return 0;
	}

	/// <summary>
	/// Stars and Planets use fixed heights instead of asset fields. An unlisted type gets 0 plus a
	/// warning.
	/// </summary>
	public float GetYForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.BackMountains)
		{
			return backMountainsY;
		}
		else if (backgroundType == BackroundType.FrontMountains)
		{
			return frontMountainsY;
		}
		else if (backgroundType == BackroundType.Hills)
		{
			return hillsY;
		}
		else if (backgroundType == BackroundType.Clouds)
		{
			return cloudsY;
		}
		else if (backgroundType == BackroundType.Stars)
		{
			return 650.0f;
		}
		else if (backgroundType == BackroundType.Planets)
		{
			return 500.0f;
		}
		Debug.LogWarning("Unexpected background type:" + backgroundType);
		return 0;
	}

	/// <summary>
	/// Unlike the prefab, sprite ID, scale and Y lookups, an unlisted type falls back to 1.0 here
	/// with no warning.
	/// </summary>
	public float GetSpreadFactorForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.BackMountains)
		{
			return backMountainSpreadFactor;
		}
		else if (backgroundType == BackroundType.FrontMountains)
		{
			return frontMountainSpreadFactor;
		}
		else if (backgroundType == BackroundType.Hills)
		{
			return hillsSpreadFactor;
		}
		else if (backgroundType == BackroundType.Clouds)
		{
			return cloudsSpreadFactor;
		}
		else if (backgroundType == BackroundType.Stars)
		{
			return 1.0f;
		}
		else if (backgroundType == BackroundType.Planets)
		{
			return 1.0f;
		}
		return 1.0f;
	}

	/// <summary>
	/// Planets get a fixed separation of 1600 and Stars get 0. An unlisted type also gets 0,
	/// silently.
	/// </summary>
	public float GetFixedSeperationForBackgroundType(BackroundType backgroundType)
	{
		if (backgroundType == BackroundType.BackMountains)
		{
			return backMountainFixedSeperation;
		}
		else if (backgroundType == BackroundType.FrontMountains)
		{
			return frontMountainFixedSeperation;
		}
		else if (backgroundType == BackroundType.Hills)
		{
			return hillsFixedSeperation;
		}
		else if (backgroundType == BackroundType.Clouds)
		{
			return cloudsFixedSeperation;
		}
		else if (backgroundType == BackroundType.Stars)
		{
			return 0;
		}
		else if (backgroundType == BackroundType.Planets)
		{
			return 1600;
		}
		return 0f;
	}

}
