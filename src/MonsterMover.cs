/*
 * Slides a chasing monster sprite in from the left screen edge until a target share of its own
 * width shows, so more of it appears as time runs out. Callers set a state and a target through
 * SetSpriteWidthTarget. Update steps toward that target each frame, and MetTarget snaps the sprite
 * to it. MetTarget then hands control back to GameManager for the start sequence or a catch. In
 * the Still state it doesn't move until a new target is set.
 */
using UnityEngine;

public class MonsterMover : MonoBehaviour {
	
	public SpriteRenderer spriteRenderer;
	public Animator monsterAnimator;
	
	public float appearSpeed = 1f;
	public float retreatSpeed = 3f;
	public float startSeqAppearSpeed = 1f;
	public float startSeqRetreatSpeed = 3f;
	
	float speed;
	float percentTarget;
	float spritePercentTarget;
	float spriteWidth;
	
	public MonsterState myState { get; private set; }
	
	void Awake() {
		// The scaled sprite width is reduced to 95%, and every target offset is a share of this
		// width.
		spriteWidth = (spriteRenderer.sprite.bounds.size.x * spriteRenderer.transform.localScale.x) * 0.95f;
	}
	
	public void MenuMode() {
		Reset();
	}
	
	public void Reset() {
		Vector3 screenLeftPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0f, 0f, 0f));
		transform.localPosition = new Vector3(screenLeftPoint.x, transform.localPosition.y, transform.localPosition.z);
		myState = MonsterState.Still;
		monsterAnimator.SetBool("Chomping", true);
	}
	
	public void StartSeqApproach() {
		myState = MonsterState.StartSequenceApproaching;
		SetSpriteWidthTarget(0.8f, startSeqAppearSpeed);
	}
	
	public void StartSeqRetreat() {
		myState = MonsterState.StartSequenceRetreating;
		SetSpriteWidthTarget(-0.3f, startSeqRetreatSpeed);
	}
	
	public void EndStartSeq() {
		Stop();
	}
	
	public void ActForTimer(float dieTimer, bool faceplanting) {
		if (dieTimer < GameBalancing.dieTimerShowMonster) {
			// This is the fraction of the warning window already used: with a window of 10 and
			// dieTimer 4 it gives (10-4)/10 = 0.6, so the monster heads to 60% of its width. It
			// moves five times faster while the player is face planting.
			float percentThroughTime = (GameBalancing.dieTimerShowMonster - dieTimer) / GameBalancing.dieTimerShowMonster;
			myState = MonsterState.Approaching;
			SetSpriteWidthTarget(percentThroughTime, appearSpeed * (GameManager.Instance.playerMover.currentAction == PlayerAction.FacePlanting ? 5 : 1));
		} else {
			Retreat();
		}
	}
	
	void Retreat() {
		myState = MonsterState.Retreating;
		SetSpriteWidthTarget(0f, retreatSpeed);
	}
	
	void Stop() {
		myState = MonsterState.Still;
		speed = 0;
	}
	
	void SetSpriteWidthTarget(float percentage, float aSpeed) {
		// Targets are capped at 0.85, and Approaching counts as a catch only at 0.81 or more, so a
		// late enough timer still reaches a catch.
		percentage = Mathf.Min(0.85f, percentage);
		percentTarget = percentage;
		spritePercentTarget = spriteWidth * percentage;
		speed = aSpeed;
	}
	
	void MetTarget(float target) {
		Vector3 newPos = this.transform.position;
		newPos.x = target;
		this.transform.position = newPos;
		
		if (myState == MonsterState.StartSequenceApproaching) {
			GameManager.Instance.MakeMonsterRetreat();
		} else if (myState == MonsterState.StartSequenceRetreating) {
			GameManager.Instance.EndStartSequence();
		} else if (myState == MonsterState.Approaching) {
			if (percentTarget >= 0.81f) {
				GameManager.Instance.MonsterHitMellero();
			} else {
				myState = MonsterState.Still;
			}
		} else {
			myState = MonsterState.Still;
		}
	}
	
	void Update() {	
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		if (myState == MonsterState.Still) {
			return;
		}
		
		Vector3 screenLeftPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0, 0f, 0f));
		float atTarget = screenLeftPoint.x + spritePercentTarget;
		Vector3 currPos = this.transform.position;

		if (currPos.x < atTarget) {
			currPos.x += speed * Time.smoothDeltaTime;
		} else if (currPos.x > atTarget) {
			currPos.x -= speed * Time.smoothDeltaTime;
		}

		this.transform.position = currPos;
		
		float screenDist = Mathf.Abs(atTarget - currPos.x);
		// Coming within 10 units counts as arrival. The target is measured from the camera's left
		// edge, which is recomputed each frame.
		if (screenDist < 10f) {
			MetTarget(atTarget);
		}
	}
	
	public void StopAnimation() {
		monsterAnimator.SetBool("Chomping", false);
	}
}
