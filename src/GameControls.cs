/*
 * Passes finger presses and releases to the assigned PlayerMover, dropping presses that land in
 * the screen's top-right corner.
 */
using UnityEngine;

public class GameControls : MonoBehaviour {

    
    public PlayerMover playerMover;

    
    void OnFingerDown(FingerDownEvent e){
        if(CheckForbiddenPosition(e.Position)) return;

        playerMover.FingerDown();
    }

    void OnFingerUp(FingerUpEvent e){         
        playerMover.FingerUp();
    }

    void OnSwipe(SwipeGesture gesture){
        if(gesture.Direction == FingerGestures.SwipeDirection.Right){
        }
    }

   
    bool CheckForbiddenPosition(Vector3 position){
        // Both coordinates must exceed 85% of the screen size: on a 1000x800 screen, (900, 700) is
        // ignored but (900, 100) is not.
        if(position.x > Screen.width * .85f && position.y > Screen.height * .85f){
            return true;
        }
        return false;
    }

}
