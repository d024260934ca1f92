/*
 * Drives the runner. Update applies gravity and the game speed through CharacterController moves,
 * and FingerDown and FingerUp start jumps, double jumps and glides. Every animation change passes
 * through ChangeAction, which also resizes the pickup collider and refuses changes during a face
 * plant. The flags canLand, canJumpAgain, canSmackDown and wasDoubleJump carry one airborne arc
 * until EndLand clears them. Power-ups and the speed boost count down in Update, and GameManager
 * hears of each start and stop.
 */
using UnityEngine;

public class PlayerMover : MonoBehaviour {
	
	CharacterController controller;
	
	public Animator spriteAnimator { get; private set; }
	public Animator bubbleAnimator;
	public Animator magnetAnimator;
	public Animator smackDownFlash;
	
	public float hSpeed { get; private set; }
	public float vSpeed { get; private set; }
	
	public float jumpSpeed = 50f;
	public float jumpAgainFactor = 0.6f;
	public float gravity = 100f;
	public float glideSpeed = 0.5f;
	public float minVSpeed = -25f;
	
	public float runningAwaySpeed = 1.3f;
	public float normalSpeed = 1.05f;
	
	public tk2dSprite powerUpCountdown;
	
	public BoxCollider pickUpCollider;
	
	public PlayerAction currentAction { get; private set; }
	public PowerUp currentPowerUp { get; private set; }
	public bool speedBoostOn { get; private set; }
	public bool initialRunIn { get; private set; }
	public int onMinionBounceRun { get; private set; }
	
	bool canLand;
	bool canJumpAgain;
	bool canSmackDown;
	bool wasDoubleJump;
	
	bool facePlantMode;
	System.DateTime facePlantTime;
	int facePlantTapsRemaining;
	
	bool fingerDown;
	
	
	float powerUpTimer, speedBoostTimer;
	
	string animationPrefix = string.Empty;
	
	void Awake() {
		controller = GetComponent<CharacterController>();
		
		// Builds the character sprite from the chosen character's prefab. With no prefab,
		// spriteAnimator stays null and animationPrefix stays empty.
		GameObject animObj = DataModule.currentCharacter.GetMySpriteAnimator();
		if (animObj == null) {
			return;
		}
		GameObject characterObj = GameObject.Instantiate(animObj) as GameObject;
		characterObj.name = "CharacterSprite";
		characterObj.transform.parent = this.transform;
		characterObj.transform.position = Vector3.zero;
		spriteAnimator = characterObj.GetComponent<Animator>();
		
		animationPrefix = DataModule.currentCharacter.characterAnimationPrefix;
		// An empty prefix falls back to the lowercase character name plus an underscore, so a
		// character named Bob plays states such as bob_run.
		if (animationPrefix == string.Empty) {
			animationPrefix = DataModule.currentCharacter.name.ToLower() + "_";
		}
	}
	
	public void MenuMode() {
		Debug.Log("PLAYERMOVER menu mode");
		// An x at -15% of the screen width starts the player left of the screen's left edge.
		Vector3 screenLeftPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * -0.15f, 0f, 0f));
		transform.localPosition = new Vector3(screenLeftPoint.x, 0f, transform.localPosition.z);
		ChangeAction(PlayerAction.Still);
	}
	
	public void Reset(bool continueMode) {
		bubbleAnimator.gameObject.SetActive(true);
		magnetAnimator.gameObject.SetActive(true);
		smackDownFlash.gameObject.SetActive(true);
		
		magnetAnimator.SetBool("On", false);
		bubbleAnimator.SetBool("On", false);
		smackDownFlash.SetBool("On", false);
		
		currentPowerUp = PowerUp.None;
		// currentPowerUp is cleared first, so StopPowerUp switches off neither the bubble nor the
		// magnet animator here. It still reports None to GameManager and hides the countdown.
		StopPowerUp();
		
		vSpeed = 0f;
		hSpeed = 0f;
		onMinionBounceRun = 0;
		fingerDown = false;
		speedBoostOn = false;
		
		initialRunIn = true;
		
		canLand = false;
		
		facePlantMode = false;
		
		ChangeAction(PlayerAction.Running);
		
		if (continueMode) {
			initialRunIn = false;
			// The player starts at a height of -280, and Update stops any fall below -285 when
			// gaps can't be fallen into.
			transform.localPosition = new Vector3(0f, -280f, transform.localPosition.z);
		} else {
			Vector3 screenLeftPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * -0.15f, 0f, 0f));
			transform.localPosition = new Vector3(screenLeftPoint.x, -280f, transform.localPosition.z);	
		}
	}
	
	void Update() {
		// Gravity runs before the game-running check, so the player keeps falling to rest after
		// the game stops. The fall speed is held at minVSpeed or above.
		vSpeed -= gravity * Time.smoothDeltaTime;
		vSpeed = Mathf.Max(minVSpeed, vSpeed);
		
		if (!CanFallDownGap()) {		
			// When the player can't fall down a gap, -285 acts as a floor just below the -280
			// start height.
			if (transform.localPosition.y < -285f) {
				vSpeed = 0f;
			}
		}
		
		if (!GameManager.Instance.IsGameRunning()) {
			hSpeed = 0f;
			controller.Move(new Vector3(hSpeed, vSpeed, 0f) * Time.smoothDeltaTime);
			return;
		}
		
		// Once a jump has left the ground the player may land, and EndLand fires on the next
		// grounded frame.
		if ((currentAction == PlayerAction.Jumping) && !controller.isGrounded) {
			ReadyToLand();
		}
		
		if (canLand && controller.isGrounded) {
			EndLand();
		}
	
		// Holding the finger while falling from a jump or bounce turns into a glide. Releasing it
		// while falling starts the landing animation instead.
		if ((!controller.isGrounded) && fingerDown && IsJumpingAction() && (vSpeed < 0f)) {
			Glide();	
		}
		
		if ((!controller.isGrounded) && (!fingerDown) && (IsJumpingAction()) && (vSpeed < 0f)) {
			StartLand();	
		}
		
		hSpeed = GameManager.Instance.gameSpeed;
		
		if (initialRunIn) {
			// During the run-in the player moves at 80% of the game speed until it reaches the
			// monster point checked below.
			hSpeed *= 0.8f;
		}
		
		if (currentAction == PlayerAction.Gliding) {
			vSpeed = -glideSpeed;	
		}
		
		controller.Move(new Vector3(hSpeed, vSpeed, 0f) * Time.smoothDeltaTime);
		
		transform.localPosition = transform.localPosition;
		
		// See if we've passed the monster mellero point
		Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		// The run-in ends once the player's screen x reaches the melleroScreenPos share of the
		// screen width. It fires once, because initialRunIn is cleared here and set again only by
		// Reset.
		if ((playerScreenPos.x >= Screen.width * GameBalancing.melleroScreenPos) && (initialRunIn)) {
			this.initialRunIn = false;
			GameManager.Instance.MakeMonsterAppear();
		}
		
		if (transform.localPosition.z != 0f) {
			Vector3 pos = transform.localPosition;
			pos.z = 0f;
			transform.localPosition = pos;
		}
		
		if (currentPowerUp != PowerUp.None) {
			powerUpTimer -= Time.deltaTime;
			if (powerUpTimer <= 0f) {
				StopPowerUp();
			}
			
			// The countdown shows the whole seconds left, rounded up: 4.3 seconds gives FloorToInt
			// 4 plus 1, which is 5. Only the values 1 to 8 get a sprite.
			int powerUpCount = Mathf.FloorToInt(powerUpTimer) + 1;
			if ((powerUpCount >= 1) && (powerUpCount <= 8)) {
				powerUpCountdown.SetSprite("powerup-count-" + powerUpCount);
			}
		}
		
		if (speedBoostTimer > 0f) {
			speedBoostTimer -= Time.deltaTime;
			if (speedBoostTimer <= 0f) {
				StopSpeedBoost();
			}
		}
	}
	
	void ChangeAction(PlayerAction newAction) {
		// A face plant locks the animation, and no action changes until RecoverFromFacePlant or
		// Die clears facePlantMode.
		if (facePlantMode) {
			Debug.LogWarning("Bad attempt at new action in faceplant mode " + newAction);
			return;
		}
		
		// Once the game stops, only Dead and Still may be set.
		if ((!GameManager.Instance.IsGameRunning()) && (newAction != PlayerAction.Dead) && (newAction != PlayerAction.Still)) {
			Debug.LogWarning("Bad attempt at new action when game over" + newAction);
			return;
		}
		
		// The pickup box defaults to center 100 and height 200, which covers y 0 to 200. Airborne
		// actions move it to center 175 and height 130, which covers 110 to 240.
		pickUpCollider.center = new Vector3(0f, 100f, 0f);
		pickUpCollider.size = new Vector3(pickUpCollider.size.x, 200f, pickUpCollider.size.z);
		
		string animationState = animationPrefix + "run";
		
		if (newAction == PlayerAction.Running) {
			// currentAction still holds the previous action here, so coming out of a face plant
			// plays the recovery animation.
			if (currentAction == PlayerAction.FacePlanting) {
				animationState = animationPrefix + "faceplant_recover";
			} else {
				animationState = animationPrefix + "run";
			}
		} else if (newAction == PlayerAction.Jumping) {
			animationState = animationPrefix + "jump";
			pickUpCollider.center = new Vector3(0f, 175f, 0f);
			pickUpCollider.size = new Vector3(pickUpCollider.size.x, 130f, pickUpCollider.size.z);
		} else if (newAction == PlayerAction.Bouncing) {
			animationState = animationPrefix + "bounce";
			pickUpCollider.center = new Vector3(0f, 175f, 0f);
			pickUpCollider.size = new Vector3(pickUpCollider.size.x, 130f, pickUpCollider.size.z);
		} else if (newAction == PlayerAction.Gliding) {
			animationState = animationPrefix + "glide";
			pickUpCollider.center = new Vector3(0f, 175f, 0f);
			pickUpCollider.size = new Vector3(pickUpCollider.size.x, 130f, pickUpCollider.size.z);
		} else if (newAction == PlayerAction.Landing) {
			animationState = animationPrefix + "land";
		} else if (newAction == PlayerAction.FacePlanting) {
			animationState = animationPrefix + "faceplant";
		} else if (newAction == PlayerAction.Falling) {
			animationState = animationPrefix + "land";
		} else if (newAction == PlayerAction.Dead) {
			animationState = animationPrefix + "faceplant";
		}
		
		// don't interfere if playing the power slide anim
		if (currentPowerUp != PowerUp.PowerSlide) {
			spriteAnimator.Play(animationState);
		}
		currentAction = newAction;
	}
	
	public void FingerDown() {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}
		
		fingerDown = true;
		// While face planted, each press counts as a recovery tap instead of a jump.
		if (currentAction == PlayerAction.FacePlanting) {
			FacePlantTap();
			return;
		}
		
		// In quickDie mode, a tap reports an enemy hit instead of jumping.
		if (GameBalancing.quickDie) { GameManager.Instance.EnemyHit(Vector3.zero); return; }
		
		if (controller.isGrounded) {
			Jump(BounceOff.Nothing);
			return;
		}
		// A double jump needs an unused second jump, landing already armed, and a fall no faster
		// than two thirds of minVSpeed. With the default of -25, vSpeed must be above -16.5.
		if ((canJumpAgain) && (canLand) && (vSpeed > minVSpeed * 0.66f)) {
			JumpAgain();
			return;
		}
	}
	
	public void FingerUp() {
		if (!GameManager.Instance.IsGameRunning()) {
			return;
		}

		if (currentAction == PlayerAction.FacePlanting) {
			return;
		}

		fingerDown = false;
		if (currentAction == PlayerAction.Gliding) {
			StopGlide();
		}
	}
	
	public void StartSpeedBoost() {
		if (speedBoostOn) {
			return;
		}
		
		// cannot do with slide, for vis purposes
		if (currentPowerUp == PowerUp.PowerSlide) {
			return;
		}
		
		if (currentAction == PlayerAction.FacePlanting) {
			return;
		}
		
		speedBoostOn = true;
		speedBoostTimer = GameBalancing.speedBoostDuration;
		
		if (controller.isGrounded) {
			ChangeAction(PlayerAction.Running);
		}
		
		GameManager.Instance.SpeedBoostStarted();
	}
	
	public void StopSpeedBoost() {
		if (!speedBoostOn) {
			return;
		}
		
		speedBoostOn = false;
		GameManager.Instance.SpeedBoostStopped();
	}
	
	public void Die(GameOverReason reason) {
		magnetAnimator.SetBool("On", false);
		bubbleAnimator.SetBool("On", false);
		
		facePlantMode = false;
		
		if (reason != GameOverReason.DownHole) {	
			ChangeAction(PlayerAction.Dead);
		}
	}
	
	void Jump(BounceOff bounceOffObj) {
		if (DataModule.Instance(false).CheckTutorialProhibitsMove(TutorialStage.FirstJump)) {
			return;
		}
		
		if (bounceOffObj == BounceOff.Nothing) {
			AudioController.Play(DataModule.JumpSFXName);
		}
		
		// A bounce off a minion or a marker may land at once. A plain jump must first leave the
		// ground, which Update detects through ReadyToLand.
		if ((bounceOffObj == BounceOff.Minion) || (bounceOffObj == BounceOff.Marker)) {
			ChangeAction(PlayerAction.Bouncing);
			canLand = true;
		} else {
			ChangeAction(PlayerAction.Jumping);
			canLand = false;	
		}
		
		canJumpAgain = true;
		canSmackDown = false;
		
		wasDoubleJump = false;
		
		vSpeed = jumpSpeed * (currentPowerUp == PowerUp.PowerSlide ? 1f : 1f);
		
		DataModule.Instance(false).DoneTutorialWithStage(TutorialStage.FirstJump);
	}
	
	void JumpAgain() {
		if (DataModule.Instance(false).CheckTutorialProhibitsMove(TutorialStage.DoubleJump)) {
			return;
		}
		
		ChangeAction(PlayerAction.Jumping);
		
		canJumpAgain = false;
		canLand = true;
		
		wasDoubleJump = true;
		
		vSpeed = jumpSpeed * (jumpAgainFactor * (currentPowerUp == PowerUp.PowerSlide ? 1f : 1f));
		
		AudioController.Play(DataModule.JumpSFXName);
		
		DataModule.Instance(false).DoneTutorialWithStage(TutorialStage.DoubleJump);
	}
	
	void ReadyToLand() {
		canLand = true;
	}
	
	void StartLand() {
		ChangeAction(PlayerAction.Landing);
	}
	
	void EndLand() {
		if (currentAction == PlayerAction.FacePlanting) {
			return;
		}
		
		// SmackDown needs a minion bounce in this arc, and it is skipped under the power slide or
		// the bubble.
		if (canSmackDown && ((currentPowerUp != PowerUp.PowerSlide) && (currentPowerUp != PowerUp.Bubble))) {
			SmackDown();
		}
		
		ChangeAction(PlayerAction.Running);
		canLand = false;
		canJumpAgain = true;
		canSmackDown = false;
		wasDoubleJump = false;
		onMinionBounceRun = 0;
	}
	
	public bool IsJumpingAction() {
		if ((currentAction == PlayerAction.Jumping) || (currentAction == PlayerAction.Bouncing)) {
			return true;
		}
		return false;
	}
	
	public bool IsLandingOnObject(Transform objectTrans) {
		if ((controller.isGrounded) || (vSpeed >= 0f)) {
			return false;
		}
		return true;
	}
	
	public void FallInGap() {
		if (!CanFallDownGap()) {
			return;
		}
		
		ChangeAction(PlayerAction.Falling);
	}
	
	/// <summary>
	/// Lakes are treated as gaps only on gap levels. No lake is made while the player can't fall in
	/// or during GameManager's grace period.
	/// </summary>
	public bool ShouldntMakeLake() {
		if (DataModule.currentLevel.lakesAreGaps) {
			if (!CanFallDownGap()) {
				return true;
			}
			if (GameManager.Instance.gracePeriodTimer > 0f) {
				return true;
			}
		}
		return false;
	}
	
	public bool CanFallDownGap() { 
		// The power slide and runForever both block gap falls, which also keeps the -285 floor
		// active in Update.
		if (currentPowerUp == PowerUp.PowerSlide) {
			return false;
		}
		if (GameBalancing.runForever) {
			return false;
		}
		return true;
	}
	
	void Glide() {
		// The tutorial stage checked depends on whether the second jump is still unused.
		// wasDoubleJump then picks which stage is marked done.
		if ((canJumpAgain) && DataModule.Instance(false).CheckTutorialProhibitsMove(TutorialStage.JumpAndGlide)) {
			return;
		}
		
		if ((!canJumpAgain) && DataModule.Instance(false).CheckTutorialProhibitsMove(TutorialStage.DoubleJumpAndGlide)) {
			return;
		}
		
		if (wasDoubleJump) {
			DataModule.Instance(false).DoneTutorialWithStage(TutorialStage.DoubleJumpAndGlide);
		} else {
			DataModule.Instance(false).DoneTutorialWithStage(TutorialStage.JumpAndGlide);
		}
		
		ChangeAction(PlayerAction.Gliding);
		canJumpAgain = false;
		canLand = true;
		wasDoubleJump = false;
	}
	
	void StopGlide() {
		if (controller.isGrounded) {
			ChangeAction(PlayerAction.Running);
		} else {
			ChangeAction(PlayerAction.Jumping);
			canLand = true;
		}
	}
	
	public void FacePlant() {
		AudioController.Play(DataModule.facePlantSFXName);	
		
		StopPowerUp();
		StopSpeedBoost();
		vSpeed = 0f;
		facePlantTime = System.DateTime.Now;
		
		// ChangeAction must run before facePlantMode is set, because it refuses every change while
		// that flag is on.
		ChangeAction(PlayerAction.FacePlanting);
		
		facePlantMode = true;
		facePlantTapsRemaining = GameBalancing.facePlantTaps;
		GameManager.Instance.FacePlantTapsUpdated(facePlantTapsRemaining);
	}
	
	void FacePlantTap() {
		facePlantTapsRemaining--;
		GameManager.Instance.FacePlantTapsUpdated(facePlantTapsRemaining);
		// Recovery happens when the count reaches zero. The switch to Running that follows ends
		// tap counting in FingerDown.
		if (facePlantTapsRemaining == 0) {
			RecoverFromFacePlant();
		}
	}
	
	void RecoverFromFacePlant() {
		// Recovering within fastFacePlantTime seconds of the face plant earns a speed boost.
		bool fast = System.DateTime.Now.Subtract(facePlantTime).TotalSeconds < GameBalancing.fastFacePlantTime;
		
		// facePlantMode is cleared before ChangeAction, which would otherwise refuse the switch to
		// Running.
		facePlantMode = false;
		GameManager.Instance.RecoveredFromFacePlant(fast);
		ChangeAction(PlayerAction.Running);
		
		if (fast) {
			StartSpeedBoost();
		}
	}
	
	public void BounceOffObject(BounceOff bounceOffObj) {
		if ((bounceOffObj == BounceOff.Lake) && (currentAction == PlayerAction.FacePlanting)) {
			return;
		}
		
		if (currentAction == PlayerAction.FacePlanting) {
			return;
		}
		
		if (currentPowerUp == PowerUp.PowerSlide) {
			return;
		}
		
		AudioController.Play(DataModule.bounceSFXName);
		
		Jump(bounceOffObj);
		
		if (bounceOffObj == BounceOff.Minion) {
			// Picks one of two splat sounds with even odds: the base name, or the name followed by
			// " 2".
			AudioController.Play(DataModule.minionSplatSFXName + (Random.Range(0, 2) == 1 ? string.Empty : " 2"));
			// Consecutive minion bounces count up until EndLand resets them, and each of the first
			// three tries its own achievement.
			++onMinionBounceRun;
			if (onMinionBounceRun == 1) {
				GameManager.Instance.TryShowAchievement(AchievementType.MinionBounce);
			} else if (onMinionBounceRun == 2) {
				GameManager.Instance.TryShowAchievement(AchievementType.MinionDoubleBounce);
			} else if (onMinionBounceRun == 3) {
				GameManager.Instance.TryShowAchievement(AchievementType.MinionTripleBounce);
			}
			canSmackDown = true;
		}
	}
	
	public void ActivatePowerUp(PowerUp powerUp) {
		// An active power slide can't be replaced, and no power-up starts during a face plant.
		if (currentPowerUp == PowerUp.PowerSlide) {
			return;
		}
		
		if (currentAction == PlayerAction.FacePlanting) {
			return;
		}
		
		Debug.Log("Starting powerup " + powerUp);
		StopPowerUp();
		
		currentPowerUp = powerUp;
		
		if (powerUp == PowerUp.Bubble) {
			bubbleAnimator.SetBool("On", true);
			powerUpTimer = GameBalancing.powerUpDuration;
			AudioController.Play(DataModule.bubbleActivateSFXName);
		} else if (powerUp == PowerUp.Magnet) {
			magnetAnimator.SetBool("On", true);
			powerUpTimer = GameBalancing.magnetPowerUpDuration;
			AudioController.Play(DataModule.magnetActivateSFXName);
		} else if (powerUp == PowerUp.PowerSlide) {
			StopSpeedBoost();
			
			powerUpTimer = GameBalancing.powerUpDuration;
			AudioController.Play(DataModule.powerslideActivateSFXName);
			spriteAnimator.Play(animationPrefix + "powerslide");
			// Offsets the sprite for the slide animation, and StopPowerUp moves it back to zero.
			spriteAnimator.transform.localPosition = new Vector3(-145f, -40f, 0f);
		}
		
		GameManager.Instance.PowerUpStarted(powerUp);
		// The countdown starts on the 5 sprite, and Update replaces it from the real timer on the
		// next frame.
		powerUpCountdown.SetSprite("powerup-count-5");
		powerUpCountdown.gameObject.SetActive(true);
	}
	
	void StopPowerUp() {
		if (currentPowerUp == PowerUp.Bubble) {
			bubbleAnimator.SetBool("On", false);
		} else if (currentPowerUp == PowerUp.Magnet) {
			magnetAnimator.SetBool("On", false);
		}
		
		GameManager.Instance.PowerUpStopped(currentPowerUp);
		currentPowerUp = PowerUp.None;
		// Replays the current action's animation, because the power slide had kept ChangeAction
		// from playing it.
		ChangeAction(currentAction);
		spriteAnimator.transform.localPosition = Vector3.zero;
		
		powerUpCountdown.gameObject.SetActive(false);
	}
	
	void SmackDown() {
		smackDownFlash.SetBool("On", true);
		
		// The flash is switched off after 0.6 seconds through Invoke by method name, so
		// EndSmackDownAnim must keep that name.
		Invoke("EndSmackDownAnim", 0.6f);
		
		GameManager.Instance.DoSmackDown();
	}
	
	void EndSmackDownAnim() {
		smackDownFlash.SetBool("On", false);
	}
}
