/*
 * Runs one enemy through a Dormant, Activated, Hit and Dead state machine. Update wakes it once
 * the camera's reach passes it, then moves it only while Activated or Hit. Contact arrives through
 * PlayerTriggerItem, which picks a hit or a kill from how the player is moving, and GameManager
 * decides whether a hit takes. Once the enemy is in Hit or Dead, later hits and kills are ignored.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public EnemyType myType;
	public bool flysWhenDies;
	
	EnemyState state;
	Animator animator;
	BoxCollider boxCollider;
	CharacterController characterController;
	
	public Vector3 moveSpeed = Vector3.zero;
	
	public float activateScreenFactor = 0.4f;
	public string activateSoundName = string.Empty;

	void Awake() {
		characterController = GetComponent<CharacterController>();
		boxCollider = GetComponent<BoxCollider>();
		animator = GetComponent<Animator>();
		
		state = EnemyState.Dormant;
	}
	
	void Update() {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		if (moveSpeed != Vector3.zero) {	
			if ((state == EnemyState.Activated) || (state == EnemyState.Hit)) {
				characterController.Move(moveSpeed * Time.smoothDeltaTime);
			}
		}
		
		if (flysWhenDies && state == EnemyState.Dead) {
			GetComponent<Rigidbody>().AddTorque(new Vector3(0f, 0f, -5000f));
		}
		
		if (state == EnemyState.Dormant) {
			// The activation line is the camera x plus a share of the visible world width: with a
			// 1000-unit-wide view and the default 0.4 factor, the enemy wakes once its x is less
			// than the camera x plus 400.
			float activateScreenWorldWidth = UtilityFunctions.GetCamWorldWidth() * activateScreenFactor;
			if ((Camera.main.transform.position.x + activateScreenWorldWidth) > transform.position.x) {
				Activate();	
			}
		}
	}
	
	public void PlayerTriggerItem(GameObject item) {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		if (state == EnemyState.Hit) {
			return;
		}
		
		PlayerMover mover = item.gameObject.GetComponent<PlayerMover>();
		
		// A player coming down onto the enemy kills it with a bounce, and any other contact counts
		// as a hit on the player.
		if (!mover.IsLandingOnObject(this.transform)) {
			GetHit();
		} else {
			GetKilled(true);
		}
	}
	
	void Activate() {
		if (state != EnemyState.Dormant) {
			return;
		}
		
		state = EnemyState.Activated;
		
		if (animator != null) {
			animator.SetTrigger("Go");
			if ((activateSoundName != null) && (activateSoundName.Length > 0)) {
				AudioController.Play(activateSoundName);
			}
		}
	}
	
	void GetHit() {
		if ((state == EnemyState.Hit) || (state == EnemyState.Dead)) {
			return;
		}
		// When EnemyHit returns false the hit didn't take, so the enemy is killed instead, without
		// a bounce. Otherwise it stays in Hit and keeps moving.
		bool didHit = GameManager.Instance.EnemyHit(transform.position);
		if (!didHit) {
			GetKilled(false);
		} else {
			state = EnemyState.Hit;
		}
	}
	
	public void GetKilled(bool bounce) {
		if ((state == EnemyState.Hit) || (state == EnemyState.Dead)) {
			return;
		}
		GameManager.Instance.EnemyKilled(transform.position, bounce, myType);
		Die();
	}
	
	void Die() {
		state = EnemyState.Dead;
		if (flysWhenDies) {
			boxCollider.isTrigger = true;
			GetComponent<Rigidbody>().useGravity = true;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
			GetComponent<Rigidbody>().AddForce(1000f * GetComponent<Rigidbody>().mass, 1000f * GetComponent<Rigidbody>().mass, 0, ForceMode.Impulse);
		} else if (animator != null) {
			animator.SetTrigger("Die");
		}
	}
	
	public void LakeBounce() {
		if ((state == EnemyState.Hit) || (state == EnemyState.Dead)) {
			return;
		}
		Die();
	}
	
	public void Stop() {
		if (animator != null) {
			animator.speed = 0;
		}
	}
}
