using UnityEngine;

public class PickupCollider : MonoBehaviour {

	// for box collider only, not trigger things
	public bool appleOnly;
	
	void OnTriggerEnter(Collider item) {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		if (gameObject.tag == "Bubble") {
			// ignore bubble pickup unless in bubble-bump mode
			if (GameManager.Instance.playerMover.currentPowerUp != PowerUp.Bubble) {
				return;
			}
		}
		
		if (item.gameObject.tag == "Apple") {
			ApplePickup apple = item.gameObject.GetComponent<ApplePickup>();
			if (apple != null) {
				apple.GetPickedUp();
			}
		}
		
		// for the box collider, don't do anything other than the apple thing
		if (appleOnly) {
			return;
		}
		
		switch (item.gameObject.tag) {
			case "BubblePickup":
				PickupPowerUp(PowerUp.Bubble, item.gameObject);
				break;
			case "MagnetPickup":
				PickupPowerUp(PowerUp.Magnet, item.gameObject);
				break;
			case "MultiplierPickup":
				PickupPowerUp(PowerUp.Multiplier, item.gameObject);
				break;
			case "MegaDatePickup":
				GameManager.Instance.CreateMegaDatePickupFX(item.transform.position);
				PickupPowerUp(PowerUp.MegaDate, item.gameObject);
				break;
			case "HighDistanceMarker":
				// check that the player has landed on this
				if (GameManager.Instance.playerMover.IsLandingOnObject(item.gameObject.transform)) { 
					GameManager.Instance.BouncedOnHighDistanceMarker();
				}
				break;
		}
	}
	
	void PickupPowerUp(PowerUp powerUp, GameObject powerUpObj) {
		powerUpObj.SetActive(false);
		// Deactivated first so it cannot fire again before Destroy takes effect at the end of the
		// frame.
		Destroy(powerUpObj);
		
		GameManager.Instance.PickedUpPowerUp(powerUp, true);
	}
}
