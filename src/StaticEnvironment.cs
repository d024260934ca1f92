/*
 * Builds the level's static backdrop once at start, under this object: an optional sun and two
 * tiled sky strips from the current level data.
 */
using UnityEngine;

public class StaticEnvironment : MonoBehaviour {
	
	void Start () {
		if (DataModule.currentLevel.sunPrefab != null) {
			GameObject sun = Instantiate(DataModule.currentLevel.sunPrefab) as GameObject;
			sun.transform.parent = transform;
			sun.transform.localPosition = new Vector3(-750, 610, 425);
			sun.transform.localScale = new Vector3(1, 1, 1);
			
			sun.name = "Sun";
		}
		
		float y = -280;
		GameObject sky = Instantiate(DataModule.currentLevel.tiledSkyPrefab) as GameObject;
		sky.transform.parent = transform;
		sky.transform.localPosition = new Vector3(0, y, 450);
		// The zero z scale flattens the sky. The tile count is set to 25 across, keeping the
		// prefab's height.
		sky.transform.localScale = new Vector3(112, 1, 0);
		sky.name = "TiledSky_Bottom";
		
		tk2dTiledSprite skySprite = sky.GetComponent<tk2dTiledSprite>();
		skySprite.dimensions = new Vector2(25, skySprite.dimensions.y);
		
		
		GameObject topSky = Instantiate(DataModule.currentLevel.tiledSkyPrefab) as GameObject;
		topSky.transform.parent = transform;
		topSky.transform.localPosition = new Vector3(0, y + 3588, 450);
		// The top strip sits 3588 above the bottom one; its negative y scale flips it vertically
		// and doubles its height.
		topSky.transform.localScale = new Vector3(112, -2, 0);
		topSky.name = "TiledSky_Top";
		
		tk2dTiledSprite topSkySprite = topSky.GetComponent<tk2dTiledSprite>();
		topSkySprite.dimensions = new Vector2(25, topSkySprite.dimensions.y);
	}
}
