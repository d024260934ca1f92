/*
 * Builds and scrolls one parallax background layer of tk2d sprites. Start sets the layer's height
 * from level data and spawns a first batch of objects. Update slides the holder left in step with
 * the player's speed and adds objects as the camera nears the end of the content. It also destroys
 * children that have scrolled off the left. MakeObject places each new object at the end point of
 * the previous one, held in lastObjectTransform, so the objects form a chain. lastChoice and
 * lastWasPalmTrees carry sprite choices from one call to the next.
 */
using UnityEngine;
using System;



public class VariedSpriteBackground : MonoBehaviour {
    
    public Transform holder;
    
    public BackroundType backgroundType;
    public float parallaxSpeed;
    public float scaleVarFactor = 1f;
    /// <summary>
    /// Sprite id of the previous object. It starts at -1, so the first pick can never count as a
    /// repeat.
    /// </summary>
    private int lastChoice = -1;

    /// <summary>
    /// The newest object, whose end point is where the next one is placed; while null, the content
    /// end is one camera width left of world x 0.
    /// </summary>
    private Transform lastObjectTransform;
    public GameObject startLastObject;
    private int objectCount = 0;
    public  bool canFlip;

    private bool lastWasPalmTrees = false;
    /// <summary>
    /// Set in Start when the level has no prefab for this type; it stops both scrolling and
    /// spawning.
    /// </summary>
    private bool layerNotUsed = false;

    void Awake(){
        if(startLastObject != null){
            lastObjectTransform = startLastObject.transform;
        }
    }

    public void Start(){
        if(DataModule.currentLevel.GetPrefabForBackgroundType(backgroundType) == null){
            layerNotUsed =true;
        }

        float newYPos = DataModule.currentLevel.GetYForBackgroundType(backgroundType);
        transform.localPosition = new Vector3(transform.localPosition.x,newYPos, transform.localPosition.z);

    


        // Other layer types keep 6. BackMountains get 1 in space and 10 elsewhere, so each level
        // type starts with a layer-specific batch.
        int count = 6;

        if(backgroundType == BackroundType.BackMountains){
            count = DataModule.currentLevel.levelType == LevelType.InSpace ? 1 : 10;
        }
        if(backgroundType == BackroundType.FrontMountains){
            count = DataModule.currentLevel.levelType == LevelType.InSpace ? 3 : 8;
        }
        if(backgroundType == BackroundType.Stars){
            count = 1;
        }
        if(backgroundType == BackroundType.Planets){
            count = 2;
        }
        if(backgroundType == BackroundType.Clouds){
            count = DataModule.currentLevel.levelType == LevelType.InSpace ? 1 : count;
        }
        for(int i = 0; i < count; i++){
            MakeObject();
        }
    }

    public void Reset(){
        for(int i = holder.childCount; i > 0; i--){
            GameObject child = holder.GetChild(i-1).gameObject;
            Destroy(child);
        }
    }

    void Update(){
        if(!GameManager.Instance.IsGameRunning())  return;
        if(GameManager.Instance.playerMover.initialRunIn) return;

        if(layerNotUsed) return;

        float hSpeed = GameManager.Instance.playerMover.hSpeed;

        Vector3 holderPos = holder.transform.position;
        // The layer moves hSpeed times parallaxSpeed units per second; hSpeed 10 and parallaxSpeed
        // 0.5 give 5 units per second.
        holderPos.x -= hSpeed * parallaxSpeed * Time.deltaTime;
        holder.transform.position = holderPos;

        float camWorldWidth = UtilityFunctions.GetCamWorldWidth();
        float bgContentEndPoint = GetContentEndPoint(true);
    
        // At most one object is added per frame, so a large gap closes over several frames.
        if(Camera.main.transform.position.x + camWorldWidth > bgContentEndPoint){
            MakeObject();
        }

        for(int i = holder.childCount; i > 0; i--){
            GameObject child = holder.GetChild(i-1).gameObject;
            float bgObjEndpoint = GetObjectEndPos(child);
            
            Vector3 screenPointEnd = Camera.main.WorldToScreenPoint(new Vector3(bgObjEndpoint, 0f, 0f));
            // A child is destroyed once its end point is more than half a screen width past the
            // left edge of the screen.
            if(screenPointEnd.x < Screen.width * -0.5f){
                Destroy(child);
            }
        }
    }

    private float GetContentEndPoint(bool useSpreadFactor=false){
        if(lastObjectTransform == null){
            return UtilityFunctions.GetCamWorldWidth() * -1f;
        }

        return GetObjectEndPos(lastObjectTransform.gameObject, useSpreadFactor);
    }

    /// <summary>
    /// A positive fixed separation replaces the sprite width. Otherwise the end is x plus the
    /// bounds width, times the spread factor if asked: x 4, width 2 and spread 1.5 give 7.
    /// </summary>
    float GetObjectEndPos(GameObject anObj, bool useSpreadFactor=false){
        float fixedSeperation = DataModule.currentLevel.GetFixedSeperationForBackgroundType(backgroundType);
        if(fixedSeperation > 0) {
            return anObj.transform.position.x + fixedSeperation;
        }

        tk2dSprite tmpSprite = anObj.GetComponent<tk2dSprite>();
        float size = tmpSprite.GetBounds().size.x;

        if(useSpreadFactor){
           size *= DataModule.currentLevel.GetSpreadFactorForBackgroundType(backgroundType);
        }
        return anObj.transform.position.x + size;
    }

    void MakeObject(){
        if(layerNotUsed) return;

        GameObject prefab = DataModule.currentLevel.GetPrefabForBackgroundType(backgroundType);
        if(prefab == null) return;

        GameObject newObj = (GameObject)GameObject.Instantiate(prefab);
        newObj.transform.parent = holder;
        // This runs before lastObjectTransform is updated, so it still reads the previous object's
        // end point.
        float bgContentEndPoint = GetContentEndPoint(true);
        newObj.transform.position = new Vector3(bgContentEndPoint,0f,0f);

        // The scale falls between 1.005 and 1.005 times scaleVarFactor; the default factor of 1
        // gives exactly 1.005.
        float scaleVar = 1.005f * UnityEngine.Random.Range(1f,scaleVarFactor);
        newObj.transform.localScale = new Vector3(scaleVar,scaleVar,1.0f);

        // Zeroing the local y and z keeps the object at the height Start gave the layer.
        Vector3 localPos = newObj.transform.localPosition;
        localPos.y = 0;
        localPos.z = 0;
        newObj.transform.localPosition = localPos;

        int spriteIdForSprite = 0;
        int maxSpriteIdForSprite = DataModule.currentLevel.GetMaxSpriteIDForBackgroundType(backgroundType);
        if(maxSpriteIdForSprite > 0){
            // The int Range excludes its upper bound, so the +1 lets max be chosen: max 3 gives
            // ids 0 to 3. Repeats of lastChoice are rerolled until the 21st try, after which the
            // repeat is kept.
            int safetyBreak = 0;
            do
            {
                spriteIdForSprite = UnityEngine.Random.Range(0,maxSpriteIdForSprite+1);
                safetyBreak++;
                if(safetyBreak > 20) {
                    Debug.LogWarning("Had to break! spriteId:" + spriteIdForSprite + ", lastChoice: " + lastChoice);
                    break;
                }
            } while(spriteIdForSprite == lastChoice);
        }

        // Desert back mountains replace the pick by alternating between ids 0 to 4 and ids 5 to 6
        // on each call.
        if(backgroundType == BackroundType.BackMountains && DataModule.currentLevel.levelType == LevelType.Desert){
            if(lastWasPalmTrees) 
                spriteIdForSprite = UnityEngine.Random.Range(0,5);
            else
                spriteIdForSprite = UnityEngine.Random.Range(5,7);

            lastWasPalmTrees = !lastWasPalmTrees;
        }

        lastChoice = spriteIdForSprite;

        newObj.name = backgroundType + "_" + objectCount + "_" + spriteIdForSprite;

        tk2dSprite aSprite = newObj.GetComponent<tk2dSprite>();
        // With no sprite range, the prefab's own sprite stays, and the name still ends in 0.
        if(maxSpriteIdForSprite > 0) aSprite.SetSprite(spriteIdForSprite);
        
        float spritesScale = DataModule.currentLevel.GetSpriteScaleForBackgroundType(backgroundType);
        aSprite.scale = new Vector3(spritesScale,spritesScale,spritesScale);

        if(canFlip && UnityEngine.Random.Range(0,2) == 1){
            aSprite.FlipX = true;
        }

        // Make sure theyre sorted correctly
        aSprite.SortingOrder = objectCount;
        
        // Remember the last one to check the position!
        lastObjectTransform = newObj.transform;
        objectCount++;
    }

}
