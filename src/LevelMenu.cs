/*
 * Holds a level's meta data and background sprite and reports the sprite's full width.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour 
{
	public LevelMeta levelMeta;
	public tk2dSprite backgroundSprite;

	public void Setup()
	{
	}

	public float GetMenuWidth()
	{
		float menuWidth = backgroundSprite.GetBounds().extents.x * 2;
		return menuWidth;
	}
}
