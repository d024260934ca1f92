/*
 * Passes player contacts and active-bubble contacts to the parent Enemy. It also copies the parent
 * box collider's center and size every frame so both volumes match.
 */
using UnityEngine;

public class SpiderTrigger : MonoBehaviour {
	
	BoxCollider myBoxCollider;
	BoxCollider parentBoxCollider;
	
	void Awake() {
		myBoxCollider = gameObject.GetComponent<BoxCollider>();
		parentBoxCollider = transform.parent.gameObject.GetComponent<BoxCollider>();
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "Player") {
			Enemy enemy = transform.parent.GetComponent<Enemy>();
			enemy.PlayerTriggerItem(collider.gameObject);
		}
		
		if (collider.gameObject.tag == "Bubble") {
			if (GameManager.Instance.playerMover.currentPowerUp == PowerUp.Bubble) {
				Enemy enemy = transform.parent.GetComponent<Enemy>();
				// The bubble's parent is passed on, because PlayerTriggerItem reads a PlayerMover
				// from the object it receives.
				enemy.PlayerTriggerItem(collider.transform.parent.gameObject);	
			}
		}
	}
	
	void Update() {
		myBoxCollider.center = parentBoxCollider.center;
		myBoxCollider.size = parentBoxCollider.size;
	}
}
