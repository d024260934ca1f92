/*
 * Fills and positions the best-distance board from a LevelMeta, for menus and for the game. In the
 * game it switches the board sprite and collider to the current level's values. It also scales
 * both text offsets by 1.5. In menus the texts are hidden unless the level's state is Available.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighDistanceMarker : MonoBehaviour {

    public Text titleTextMesh;
    public Text yourBestTextMesh;
    public tk2dSprite boardSprite;

    public BoxCollider boxCollider;

    public void SetupForLevelMeta(LevelMeta levelMeta, bool inGame = false) {
        if (inGame) {
            this.boardSprite.SetSprite(DataModule.currentLevel.gameGUISpriteCollectionData, "distance_board");
            this.boxCollider.center = DataModule.currentLevel.distanceMarkerColliderCenter;
            this.boxCollider.size = DataModule.currentLevel.distanceMarkerColliderSize;
        }

        this.yourBestTextMesh.text = levelMeta.GetHighDistanceText(false);
        // In game, offsets are scaled by 1.5; e.g. (40, 20) becomes (60, 30). Both texts share
        // highDistanceTexAngle.
        float posX = levelMeta.highDistanceTextPos.x * (inGame ? 1.5f : 1f);
        float posY = levelMeta.highDistanceTextPos.y * (inGame ? 1.5f : 1f);
        this.yourBestTextMesh.transform.localPosition = new Vector3(posX, posY, this.yourBestTextMesh.transform.localPosition.z);
        this.yourBestTextMesh.transform.eulerAngles = new Vector3(0, 0, levelMeta.highDistanceTexAngle);

        float titleTextPosX = levelMeta.highDistanceTitleTextPos.x * (inGame ? 1.5f : 1f);
        float titleTextPosY = levelMeta.highDistanceTitleTextPos.y * (inGame ? 1.5f : 1f);
        this.titleTextMesh.transform.localPosition = new Vector3(titleTextPosX, titleTextPosY, this.titleTextMesh.transform.localPosition.z);
        this.titleTextMesh.transform.eulerAngles = new Vector3(0, 0, levelMeta.highDistanceTexAngle);

        if (inGame == false && levelMeta.levelState != LevelState.Available) {        // if we're not purchased, then we don't show high distances at all
            this.yourBestTextMesh.gameObject.SetActive(false);
            this.titleTextMesh.gameObject.SetActive(false);
        } else {
            this.yourBestTextMesh.gameObject.SetActive(true);
            this.titleTextMesh.gameObject.SetActive(true);
        }
    }
}
