/*
 * Builds one dot per page under this object in Awake and lights one of them when told which page
 * is current. Dots are spread dotGap apart around the centre. numPages is read only in Awake, so
 * later changes neither add nor remove dots.
 */
using UnityEngine;

public class PageIndicator : MonoBehaviour {

    public GameObject pageDotPrefab;
    public float dotGap = 50f;
    public int numPages;

    private tk2dSprite[] dotSprites;

    void Awake () {
        CreateDots();
    }

    void CreateDots () {
        dotSprites = new tk2dSprite[numPages];
        for (int i = 0; i < numPages; i++) {
            GameObject pageDot = (GameObject)Object.Instantiate(pageDotPrefab);
            pageDot.transform.parent = transform;
            pageDot.name = "Dot_" + i;

            float xPos = UtilityFunctions.GetSpreadXPositionFromCentre(dotGap, i, numPages, 0);
            pageDot.transform.localPosition = new Vector3(xPos, 0, 0);

            tk2dSprite dotSprite = pageDot.GetComponent<tk2dSprite>();
            dotSprites[i] = dotSprite;
        }
    }

    /// <summary>
    /// An out-of-range index logs a warning and leaves the dots as they are. With 4 dots, index 2
    /// turns dot 2 on and dots 0, 1 and 3 off.
    /// </summary>
    public void HighlightPageIndex (int index) {
        if (index < 0 || index >= dotSprites.Length) {
            Debug.LogWarning("Bad dot index: " + index + " / " + dotSprites.Length);
            return;
        }
        for (int i = 0; i < dotSprites.Length; i++) {
            if (i == index) {
                dotSprites[i].SetSprite("menu_indicator_on");
            }
            else {
                dotSprites[i].SetSprite("menu_indicator_off");
            }
        }
    }
}
