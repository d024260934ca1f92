/*
 * Static helpers that map mouse input on desktop editors, players and web players, and touch input
 * on Android and iPhone, onto one set of queries. The queries cover back pressed, held, just
 * pressed, released position, current position and horizontal axis. Each call checks
 * Application.platform itself, so on any other platform every query returns false or zero. On
 * mobile, only touch 0 is ever read.
 */
using UnityEngine;

public class TouchInput
{
	public TouchInput ()
	{
	}

	/// <summary>
	/// Uses GetKeyDown, so this is true only on the frame Escape goes down; on Android, Unity
	/// reports the back button as Escape.
	/// </summary>
	public static bool GetTouchBack(){
		if(Application.platform == RuntimePlatform.OSXEditor
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   || Application.platform == RuntimePlatform.Android
		   || Application.platform == RuntimePlatform.IPhonePlayer
		   )
		{
			if(Input.GetKeyDown(KeyCode.Escape)){
				return true;
			}
		}

		return false;
	}

	public static bool GetTouched(){

		if(Application.platform == RuntimePlatform.OSXEditor
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   )		// DESKTOP
		{
			// Held rather than just pressed: true on every frame the left button is down.
			if(Input.GetMouseButton(0)){
				return true;
			}
		}

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
		   )		// MOBILE
		{
			// Any number of fingers counts, and the touch phase is not checked, so a touch in any
			// phase reads as touched.
			if(Input.touchCount >= 1){
				return true;
			}
		}
		return false;
	}

	public static bool GetTouchBegan(){

		if(Application.platform == RuntimePlatform.OSXEditor
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   )		// DESKTOP
		{
			if(Input.GetMouseButtonDown(0)){
				return true;
			}
		}

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
		   )		// MOBILE
		{
			if(Input.touchCount >= 1){
				// Only touch 0 is inspected, so a second finger landing while the first is held
				// does not count as a new press.
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					return true;
				}
			}

		}

		return false;
	}

	/// <summary>
	/// No release this frame yields Vector2.zero, the same value a release at screen pixel (0,0)
	/// produces.
	/// </summary>
	public static Vector2 GetTouchEnded(){
		
		if(Application.platform == RuntimePlatform.OSXEditor
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   )		// DESKTOP
		{
			if(Input.GetMouseButtonUp(0)){
				// The Vector3 mousePosition converts implicitly to Vector2, dropping z and leaving
				// pixel coordinates from the bottom-left corner.
				return Input.mousePosition;
			}
		}

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
		   )		// MOBILE
		{
			if(Input.touchCount >= 1){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					return Input.GetTouch (0).position;
				}
				
			}
		}
		return Vector2.zero;
	}

	public static Vector2 GetTouchLocation(){

		if(Application.platform == RuntimePlatform.OSXEditor	// DESKTOP
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   )
		{
			if(Input.GetMouseButton(0)){
				return Input.mousePosition;
			}
		}

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
		   )		// MOBILE
		{
			if(Input.touchCount >= 1){

				// Unlike GetTouchEnded, this returns touch 0's position in any phase, while the
				// desktop branch needs the button held.
				return Input.GetTouch(0).position;

			}

		}

		return new Vector2(0f,0f);
	}

	public static float GetKeyboardInput() {
		if(Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer
			|| Application.platform == RuntimePlatform.OSXWebPlayer
		)		// DESKTOP
		{
			// GetAxis returns a value from -1 to 1, shaped by the axis settings, so it can ramp
			// rather than jump.
			return Input.GetAxis("Horizontal");
		}
		// Mobile and any unlisted platform get 0 here.
		return 0f;
	}
}
