/*
 * Static helpers for the camera's visible size in world units and for evenly spacing objects along
 * x. The camera sizes assume an orthographic camera and use the current screen aspect.
 */
using System;
using UnityEngine;

public class UtilityFunctions : MonoBehaviour {

	public static float GetCamWorldWidth(){ 
		return GetCamWorldWidth(Camera.main);
	}
	
	public static float GetCamWorldWidth(Camera myCam) {
		// Width is height times aspect: orthographicSize 5 on 1920x1080 gives 10 × 1.777… ≈ 17.78
		// units.
		float screenRatio = (float)Screen.width / (float)Screen.height;
		return myCam.orthographicSize * 2f * screenRatio;
	}

	public static float GetCamWorldHeight(){ 
		return GetCamWorldHeight(Camera.main);
	}
	
	public static float GetCamWorldHeight(Camera myCam) {
		return myCam.orthographicSize * 2f;
	}

	public static float GetScreenRatio() {
		return (float)Screen.width / (float)Screen.height;
	}

	public static float GetSpreadXPositionFromCentre(float gap, int index, int totalObjects, float centerX){
		
		float offsetEx;
		
		// Even counts centre the gap on centerX. With gap 2, centerX 0 and 4 objects, the start is
		// -3, giving -3, -1, 1, 3. With 3 objects, the start is -2, giving -2, 0, 2.
		if(totalObjects % 2 == 0){							// Even
			offsetEx = centerX - (gap * (Mathf.FloorToInt(totalObjects / 2) - 0.5f) );
		}else{												// Odd
			offsetEx = centerX - (gap * (Mathf.FloorToInt(totalObjects / 2)));
		}
		
		return offsetEx + (gap * index);
	}

	public static float GetSpreadPositionAcrossWidth(int index, int totalObjects, float width){

		// Splits width into totalObjects+1 gaps so no object touches either edge: width 10 with 4
		// objects gives 2, 4, 6, 8.
		float gap = width / (totalObjects+1);
		return gap * (index + 1);
	}

	public TimeSpan GetTimeSinceDateTime(DateTime dt){
		// Uses local time from DateTime.Now as the reference point.
		return DateTime.Now.Subtract(dt);
	}

	public static bool CanVibrate(){
		// Depends only on GameBalancing.alwaysShowVibrateOption; no device capability is checked
		// here.
		if(GameBalancing.alwaysShowVibrateOption){
			return true;
		}

		return false;
	}

	public static void ShowActivityView(string text = ""){

	}
	
	public static void HideActivityView(){

	}

}
