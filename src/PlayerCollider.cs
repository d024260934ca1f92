/*
 * Routes the player's trigger contacts. A lake trigger becomes a gap fall or a lake fall depending
 * on the level, and a platform trigger activates its parent Platform's floater, marked as above it
 * or inside it.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {
	
	void OnTriggerEnter(Collider item) {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		if (item.gameObject.tag == "Lake") {
			if (DataModule.currentLevel.lakesAreGaps) {
				GameManager.Instance.FallInGap();
			} else {
				GameManager.Instance.FallInLake();
			}
		} else if (item.gameObject.tag == "AbovePlatform") {
			item.transform.parent.gameObject.GetComponent<Platform>().ActivateFloater(true);
		} else if (item.gameObject.tag == "InPlatform") {
			item.transform.parent.gameObject.GetComponent<Platform>().ActivateFloater(false);
		}
	}
}
