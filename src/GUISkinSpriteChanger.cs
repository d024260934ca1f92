/*
 * Re-skins every child sprite tagged GUISkinSprite, inactive ones included, by keeping each
 * sprite's current name but loading it from the current level's GUI sprite collection.
 */
using UnityEngine;

public class GUISkinSpriteChanger : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		ChangeSprites();
	}
	
	public void ChangeSprites()
	{
		tk2dSprite[] childSprites = GetComponentsInChildren<tk2dSprite> (true);
		foreach (tk2dSprite sprite in childSprites) 
		{
			if (sprite.gameObject.tag != "GUISkinSprite")
				continue;
			string spriteName = sprite.GetCurrentSpriteDef().name;
			sprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, spriteName);
		}
	}
}
