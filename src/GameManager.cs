/*
 * Runs one round of an endless runner. It owns the game state (Beginning, Normal, Paused,
 * GameOver), the speed, distance, score, apple count, the power meter and the die timer that
 * measures how close the chasing monster is. Each frame Update sets the camera zoom; while the
 * game runs it also recomputes speed from the distance covered since the last interruption,
 * advances the clock, distance and timers, and passes the die timer to the monster. Other
 * components report events through the public methods (pickups, enemy hits, power-ups, face-plant
 * recovery), and these adjust speed, power and score and can end the game. Reset starts a fresh
 * round, ContinueGame resumes after a game over, and Pause/UnPause freeze time through
 * Time.timeScale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    public PlayerMover playerMover;
    public PlatformGenerator platformGenerator;
    public MonsterMover monsterMover;
    public GameCameraMover gameCameraMover;
    public Screenshake screenShake;
    public OrthoZoom cameraZoom;
    public MelleroYTracker melleroYTracker;
    /// <summary>
    /// Fetched in Start from the player's sprite animator, and Reset uses it, so Start must run
    /// before any Reset.
    /// </summary>
    Blinker melleroBlinker;

    /// <summary>
    /// Floor for gameSpeed everywhere it is recomputed; the monster's lowest speed is 1.15 times
    /// this.
    /// </summary>
    public float ultimateMinSpeed = 800f;

    public float introZoom = 380f;
    public float minZoom = 500f;
    public float maxZoom = 600f;
    /// <summary>
    /// Zoom added per unit of speed above ultimateMinSpeed; e.g. speed 1800 with the defaults gives
    /// 500 + 1000 * 0.05 = 550 before device correction.
    /// </summary>
    public float zoomGameSpeedFactor = 0.05f;

    public GameObject applePickupPrefab;
    public GameObject megaDatePickupPrefab;

    public GameHUD gameHUD;

    public LoadingScreen loadingScreen;

    public static GameManager Instance { get; private set; }

    public float gameSpeed { get; private set; }
    public int numApples { get; private set; }
    public int distance { get; private set; }
    public int score { get; private set; }
    public float power { get; private set; }

    /// <summary>
    /// Speed to resume from after a face plant or a continue; the speed ramp in Update starts from
    /// this value at lastInterruptDistance.
    /// </summary>
    float interruptedSpeed;
    /// <summary>
    /// While non-zero, the monster runs at this fixed speed instead of following the player's
    /// speed.
    /// </summary>
    float holdMonsterSpeed;
    int lastInterruptDistance;

    public GameState gameState { get; private set; }
    GameState prePauseState;

    public TimeSpan elapsedTime { get; private set; }
    /// <summary>
    /// Time counted before the last pause; after UnPause restarts startDateTime, elapsed time = now
    /// - startDateTime + this.
    /// </summary>
    TimeSpan pausedElapsedTime;
    DateTime startDateTime;

    /// <summary>
    /// These timers count down by Time.deltaTime and act when they cross zero; zero means inactive.
    /// </summary>
    float nextIntroTutorialTimer;
    float powerSlideBarTimer;
    float showResultsTimer;
    bool wasTutorialRun;

    public bool createdMultiplier { get; private set; }
    public bool twoMultiplierOn { get; private set; }

    /// <summary>
    /// Distance reached when the player continued; SetDistance adds it back because ContinueGame
    /// resets the camera.
    /// </summary>
    public int continueDistance { get; private set; }

    public float deviceIntroZoom { get; private set; }
    public float deviceMinZoom { get; private set; }
    public float deviceMaxZoom { get; private set; }

    /// <summary>
    /// Distance run during the intro tutorial; SetDistance subtracts it so counting restarts
    /// afterwards.
    /// </summary>
    public int tutorialDistance { get; private set; }
    /// <summary>
    /// Rises while the player outruns the monster and falls otherwise; lower values bring the
    /// monster closer.
    /// </summary>
    public float dieTimer { get; private set; }
    /// <summary>
    /// While above zero, EnemyHit ignores hits.
    /// </summary>
    public float gracePeriodTimer { get; private set; }

    private void Awake() {
        GameManager.Instance = this;

        DataModule.Instance();                      // init our data module early
        // Starting in GameOver keeps IsGameRunning false until Reset sets Beginning.
        this.gameState = GameState.GameOver;

        // Screens narrower than a 1.776 ratio zoom further out, by 226 per unit of difference;
        // e.g. ratio 1.333 adds about 100, so min zoom 500 becomes about 600.
        deviceMinZoom = minZoom + (1.776f - UtilityFunctions.GetScreenRatio()) * 226f;
        deviceMaxZoom = maxZoom + (1.776f - UtilityFunctions.GetScreenRatio()) * 226f;
        deviceIntroZoom = introZoom + (1.776f - UtilityFunctions.GetScreenRatio()) * 226f;
    }

    private void Start() {
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("IgnorePlatform"));

        melleroBlinker = this.playerMover.spriteAnimator.GetComponent<Blinker>();

        // Runs after melleroBlinker is fetched, because Reset calls melleroBlinker.Reset.
        this.Reset(false);
    }

    private void Update() {

        float introZoomDistance = 50f;

        // For the first 50 distance units of a non-tutorial round, zoom moves linearly from intro
        // to min zoom; e.g. intro 380, min 500, distance 25 gives 440. This branch does not check
        // gameState.
        if(distance < introZoomDistance && wasTutorialRun == false) {
            float newZoom = deviceIntroZoom + ((deviceMinZoom - deviceIntroZoom) / introZoomDistance) * distance;

            cameraZoom.StartZoom(newZoom, 1f);
        } else if(playerMover.currentAction == PlayerAction.FacePlanting && this.gameState == GameState.Normal) {
            // A face plant zooms toward the intro zoom, with 6 instead of 1 as the second
            // StartZoom argument.
            cameraZoom.StartZoom(deviceIntroZoom, 6f);
        } else if(this.gameState == GameState.Normal) {
            // Speed-based zoom; e.g. min 500, speed 1200, factor 0.05 gives 520, capped at
            // deviceMaxZoom.
            float newZoom = deviceMinZoom + ((gameSpeed - ultimateMinSpeed) * zoomGameSpeedFactor);
            newZoom = Mathf.Min(newZoom, deviceMaxZoom);

            //  For the table level, the tutorial intro camera moving over to Mellero is not zoomed in, so we apply player y-position based zoom
            float heightZoom = newZoom;
            if(!DataModule.tutorialIntroOn) {
                float playerYPos = playerMover.transform.localPosition.y;
                playerYPos = Mathf.Max(0f, playerYPos);
                // Height zoom is min zoom plus half the player's height above zero; e.g. y 120
                // gives min + 60, capped at max zoom.
                heightZoom = deviceMinZoom + playerYPos * .5f;

                heightZoom = Math.Min(heightZoom, deviceMaxZoom);

                // always take the max zoom of player height based and game speed baed zoom
                newZoom = Math.Max(newZoom, heightZoom);
            }

            this.cameraZoom.StartZoom(newZoom, 1f);
        }

        // showResultsTimer is set to 1 only by GameOver, so results appear about a second after
        // death.
        if (this.gameState == GameState.GameOver && this.showResultsTimer > 0) {        // this timer waits some time until we show results, so the player can take in what happens as he dies
            this.showResultsTimer -= Time.deltaTime;

            if (this.showResultsTimer <= 0) {
                ShowContinueGame();
            }
        }

        // Everything below runs only in Beginning or Normal.
        if (IsGameRunning() == false) {
            return;
        }

        // down a hole?
        if (playerMover.transform.localPosition.y < -1000) {
            // GameOver ignores repeat calls, so this may trigger on every frame spent below the
            // hole depth.
            GameOver(GameOverReason.DownHole);
        }

        // Speed grows linearly with distance since the last interruption, adding 20% of
        // ultimateMinSpeed every distancePer20Pc units; e.g. if distancePer20Pc were 500, 500
        // units after a face plant speed is interruptedSpeed + 160. The ramp is skipped during
        // face plants, power slides, speed boosts and the monster's approach, so the speeds those
        // set are kept.
        if (!DataModule.tutorialIntroOn && playerMover.currentPowerUp != PowerUp.PowerSlide && playerMover.currentAction != PlayerAction.FacePlanting && !playerMover.speedBoostOn && monsterMover.myState != MonsterState.Approaching) {
            float accelerationFactor = ultimateMinSpeed * 0.2f / GameBalancing.distancePer20Pc;
            float distanceRun = this.distance - this.lastInterruptDistance;
            this.gameSpeed = this.interruptedSpeed + (distanceRun * accelerationFactor);
            this.gameSpeed = Mathf.Max(this.gameSpeed, ultimateMinSpeed);
        }

        if (!DataModule.tutorialIntroOn) {
            // Subtracting 0.5 before rounding counts completed minutes; e.g. 1.9 minutes gives 1
            // and 2.2 gives 2, so the achievement check runs once when the count goes up.
            int oldMinutesTotal = Mathf.RoundToInt((float)elapsedTime.TotalMinutes - 0.5f);          // -0.5f is so we get a true full minute reading
            elapsedTime = DateTime.Now.Subtract(startDateTime);
            elapsedTime += pausedElapsedTime;

            this.gameHUD.UpdateTimer();

            int newMinutesTotal = Mathf.RoundToInt((float)elapsedTime.TotalMinutes - 0.5f);
            if (newMinutesTotal > oldMinutesTotal) {
                TryShowAchievement(AchievementType.MinutesPlayed, newMinutesTotal);
            }
        }
        // Distance follows the camera's x position, not the player's.
        int newDistance = Mathf.RoundToInt(this.gameCameraMover.transform.position.x * GameBalancing.gameWorldToDistanceFactor);
        this.SetDistance(newDistance);

        // During a power slide this timer drains power every second; see PowerSlideBarTimeUp.
        if(this.powerSlideBarTimer > 0) {
            this.powerSlideBarTimer -= Time.deltaTime;
            if(this.powerSlideBarTimer <= 0) {
                this.PowerSlideBarTimeUp();
            }
        }

        if (this.gracePeriodTimer > 0) {
            this.gracePeriodTimer -= Time.deltaTime;
        }

        // Intro tutorial stages advance when the countdown set by CountdownToNextIntroTutorial
        // runs out.
        if (DataModule.tutorialIntroOn && this.nextIntroTutorialTimer > 0) {
            this.nextIntroTutorialTimer -= Time.deltaTime;
            if(this.nextIntroTutorialTimer <= 0) {
                TutorialStage nextStage = DataModule.Instance().GetNextIntroTutorialStage();
                this.TryShowTutorial(nextStage);
            }
        }

        if (DataModule.tutorialIntroOn == false && GameBalancing.runForever == false && this.gameState == GameState.Normal) {
            // By default the monster is 5% faster than the player, so the die timer slowly falls;
            // e.g. speed 1000 against 1050 lowers it by 0.5 per second.
            float monsterSpeed = this.gameSpeed * 1.05f;

            if(this.playerMover.currentAction == PlayerAction.FacePlanting || this.playerMover.currentPowerUp == PowerUp.PowerSlide || this.playerMover.speedBoostOn) {
                monsterSpeed = ultimateMinSpeed * 1.15f;
            }

            // Once the die timer is under 5 during ordinary running, the monster is frozen at the
            // current speed, so the player's acceleration pulls the timer back up. The hold ends
            // only when the timer reaches dieTimerMax.
            if(this.holdMonsterSpeed == 0 && this.dieTimer < 5f && this.playerMover.currentAction != PlayerAction.FacePlanting && this.playerMover.currentPowerUp != PowerUp.PowerSlide && this.playerMover.speedBoostOn == false) {        // don't tak this auto-"take cover" out if the dieTimer is getting close to monster death
                this.holdMonsterSpeed = this.gameSpeed;        // hold the monster back for recovery for a while
            }

            if(this.dieTimer >= GameBalancing.dieTimerMax) {
                this.holdMonsterSpeed = 0f;
            }

            if(this.holdMonsterSpeed > 0) {
                monsterSpeed = this.holdMonsterSpeed;
            }

            // During face plants, power slides and boosts, and as a floor at all times, the
            // monster runs at 1.15 times ultimateMinSpeed.
            monsterSpeed = Mathf.Max(monsterSpeed, ultimateMinSpeed * 1.15f);

            float diffSpeed = this.gameSpeed - monsterSpeed;
            dieTimer += diffSpeed * Time.deltaTime * 0.01f;
            dieTimer = Mathf.Max(0, dieTimer);
            // Before distance 200 the timer cannot rise above its start value; after that the cap
            // is dieTimerMax.
            if (distance < 200) {
                dieTimer = Mathf.Min(GameBalancing.dieTimerStart, dieTimer);
            } else {
                dieTimer = Mathf.Min(GameBalancing.dieTimerMax, dieTimer);
            }

            monsterMover.ActForTimer(dieTimer, playerMover.currentAction == PlayerAction.FacePlanting);

            // The screen shakes once the timer is under 1.4 times the threshold for showing the
            // monster.
            if (dieTimer < GameBalancing.dieTimerShowMonster * 1.4f) {
                screenShake.StartShaking();
            } else {
                screenShake.StopShaking();
            }

            if (GameBalancing.showDebugInfo) {
                this.gameHUD.UpdateDebug(this.gameState, this.playerMover.currentAction, Mathf.Round(dieTimer), Mathf.Round(this.gameSpeed), Mathf.Round(monsterSpeed));
            }
        }

    }

    /// <summary>
    /// midGame passes this round's apple count to DataModule.ResetGame before numApples is cleared
    /// below. Power starts at 80 in the intro tutorial and 20 otherwise.
    /// </summary>
    public void Reset(bool midGame) {
        Debug.Log("GAME MANANGER Reset game. midGame: " + midGame + ", tutorial intro on:" + DataModule.tutorialIntroOn);

        if (DataModule.tutorialIntroOn) {
            DataModule.Instance().SetTutorialMode(true);
        }

        if (midGame) {
            DataModule.Instance().ResetGame(this.numApples);        //  gotta collect all the apples on this new round
        }

        wasTutorialRun = DataModule.tutorialIntroOn;

        gameSpeed = ultimateMinSpeed;
        this.interruptedSpeed = gameSpeed;
        holdMonsterSpeed = 0;
        numApples = 0;
        distance = 0;
        this.score = 0;
        this.dieTimer = GameBalancing.dieTimerStart;
        this.power = DataModule.tutorialIntroOn ? 80 : 20;
        startDateTime = DateTime.Now;
        pausedElapsedTime = new TimeSpan(0);
        this.nextIntroTutorialTimer = 0;
        this.showResultsTimer = 0;
        this.tutorialDistance = 0;
        this.continueDistance = 0;
        this.lastInterruptDistance = 0;
        this.createdMultiplier = false;
        this.gracePeriodTimer = 0;
        StopMultiplier();

        gameCameraMover.Reset();
        this.melleroYTracker.Reset();

        this.cameraZoom.StartZoom(this.deviceIntroZoom, 0);        // set our start zoom value directly

        this.gameHUD.Reset();
        platformGenerator.Reset();
        monsterMover.Reset();
        this.melleroBlinker.Reset();

        // State becomes Beginning before playerMover.Reset runs.
        this.gameState = GameState.Beginning;
        playerMover.Reset(false);

        MenuManager.Instance.HideAllForGame();

        // Restores normal time in case Reset follows a pause.
        Time.timeScale = 1.0f;

        if(AudioController.IsPlaying(DataModule.mainMusicName) == false) {
            AudioController.PlayMusic(DataModule.mainMusicName);
        }
    }

    /// <summary>
    /// Resumes straight into Normal with no start sequence. Distance carries on through
    /// continueDistance, and the speed ramp restarts from interruptedSpeed at the current distance.
    /// </summary>
    public void ContinueGame(int cost) {
        Debug.Log("Continue Game");
        DataModule.Instance().SpendApples(cost);

        this.tutorialDistance = 0;
        this.continueDistance = this.distance;
        this.gameState = GameState.Normal;
        numApples = 0;
        this.power = 20;
        gameSpeed = this.interruptedSpeed;
        this.lastInterruptDistance = this.distance;
        this.holdMonsterSpeed = 0f;
        DataModule.Instance().SpendApples(numApples);
        dieTimer = GameBalancing.dieTimerStart;

        gameCameraMover.Reset();
        platformGenerator.Reset();
        playerMover.Reset(true);
        monsterMover.Reset();

        this.StopMultiplier();

        this.gameHUD.Reset();
        AudioController.PlayMusic(DataModule.mainMusicName);
    }

    public bool CanPause() {
        if (this.gameState == GameState.Paused || this.gameState == GameState.GameOver) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Saves the current state for UnPause and freezes the clock and Time.timeScale.
    /// </summary>
    public void Pause() {
        this.prePauseState = this.gameState;
        this.gameState = GameState.Paused;
        this.pausedElapsedTime = this.elapsedTime;
        Time.timeScale = 0;
    }

    public void UnPause(bool fromMenu) {
        this.gameState = this.prePauseState;
        // Restarting startDateTime leaves the paused time out of elapsedTime.
        startDateTime = DateTime.Now;

        // Only a resume from the menu touches music; CloseTutorial passes false.
        if (fromMenu) {         // resume music that is paused either by the menu, or by an interrupted game
            if (AudioController.IsMusicPaused()) {
                AudioController.UnpauseMusic();
            } else if (AudioController.IsPlaying(DataModule.mainMusicName) == false) {       // resume main music hen unpausing the game
                AudioController.PlayMusic(DataModule.mainMusicName);
            }
        }

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// True in Beginning and Normal and any state other than GameOver and Paused.
    /// </summary>
    public bool IsGameRunning() {
        if (this.gameState == GameState.GameOver) {
            return false;
        }
        if (this.gameState == GameState.Paused) {
            return false;
        }

        return true;
    }

    public void BackToMenu() {
        this.loadingScreen.LoadLevel("MenuScene");
    }

    public void MakeMonsterAppear() {
        screenShake.StartShaking();
        monsterMover.StartSeqApproach();
        this.gameHUD.StartCountdown();
    }

    public void MakeMonsterRetreat() {
        screenShake.StopShaking();
        monsterMover.StartSeqRetreat();
        playerMover.StartSpeedBoost();
    }

    /// <summary>
    /// Ends the start sequence. In the intro tutorial it schedules the first tutorial stage 1
    /// second later.
    /// </summary>
    public void EndStartSequence() {
        this.gameState = GameState.Normal;
        this.monsterMover.EndStartSeq();
        playerMover.StopSpeedBoost();

        if (DataModule.tutorialIntroOn) {
            this.CountdownToNextIntroTutorial(1f);
        }
    }

    public bool IsGameStartSequence() {
        if(this.gameState == GameState.Beginning) {
            return true;
        }

        return false;
    }

    public void MonsterHitMellero() {
        // The bubble power-up fully protects against the monster.
        if (this.playerMover.currentPowerUp == PowerUp.Bubble) {
            return;
        }

        GameOver(GameOverReason.MonsterCatch);
    }

    /// <summary>
    /// With the x2 multiplier, fruitCount doubles before scoring; e.g. one apple counts as 2 fruit
    /// and 20 points.
    /// </summary>
    public void PickUpApple(Vector3 position, int fruitCount, float somePower) {

        if (this.twoMultiplierOn) {
            fruitCount *= 2;
        }

        AddFruit(fruitCount);

        int pointsPerApple = 10;
        AddScore(pointsPerApple * fruitCount, position);
        AddPower(somePower);
        CreateApplePickupFX(position);

        // The achievement sees the stored total plus this round's apples.
        int totalApples = DataModule.totalApples + this.numApples;
        TryShowAchievement(AchievementType.ApplesCollected, totalApples);

        if(fruitCount > 1) {
            AudioController.Play(DataModule.pickupBigFruitSFXName);
        } else {
            // Random.Range with ints excludes the upper bound, so this picks sound 1 or 2.
            int whichApple = UnityEngine.Random.Range(1, 3);
            AudioController.Play(DataModule.pickupFruitSFXName + whichApple);
        }
    }

    /// <summary>
    /// Returns true only when the hit counts. The power loss comes first and can itself end the
    /// game, which is why the state is checked before the face plant.
    /// </summary>
    public bool EnemyHit(Vector3 position) {
        if (this.playerMover.currentPowerUp == PowerUp.PowerSlide) {        // if in powerslide mode, don't do anything or player runs to the left
            return false;
        }

        if (this.playerMover.currentPowerUp == PowerUp.Bubble) {            // no need to do anything if the player has a bubble on
            return false;
        }

        if (this.playerMover.currentAction == PlayerAction.FacePlanting) {
            return false;            // already in face plant action - no need to react to enemy
        }

        if(this.gracePeriodTimer > 0f) {
            return false;
        }

        if(GameBalancing.runForever) {
            return false;
        }

        AddPower(-GameBalancing.enemyDamage, position);

        if (this.gameState != GameState.GameOver) {
            playerMover.FacePlant();
            // Resume speed drops by a share of ultimateMinSpeed and is floored; e.g. speed 1200
            // with a loss of 0.25 resumes at 1000. gameSpeed stays 0 until RecoveredFromFacePlant.
            interruptedSpeed = gameSpeed - (ultimateMinSpeed * GameBalancing.facePlantSpeedLoss);
            interruptedSpeed = Mathf.Max(ultimateMinSpeed, interruptedSpeed);
            this.lastInterruptDistance = this.distance;
            gameSpeed = 0;

            this.TryShowTutorial(TutorialStage.FacePlant);
        }
        return true;
    }

    public void EnemyKilled(Vector3 position, bool bounce, EnemyType enemyType) {
        if(bounce) {
            playerMover.BounceOffObject(BounceOff.Minion);
        }

        if (this.playerMover.currentPowerUp == PowerUp.PowerSlide) {
            TryShowAchievement(AchievementType.EnemyPowerSlide, enemyType);
        }

        this.AddScore(GameBalancing.enemyScore, position);
    }

    /// <summary>
    /// Restores the speed saved by EnemyHit and starts a grace period, with the player blinking for
    /// its length.
    /// </summary>
    public void RecoveredFromFacePlant(bool quick) {
        gameSpeed = interruptedSpeed;
        this.gracePeriodTimer = GameBalancing.gracePeriod;
        this.melleroBlinker.StartBlinking( this.gracePeriodTimer, .1f);

        DataModule.Instance().DoneTutorialWithStage(TutorialStage.FacePlant);
        this.gameHUD.UpdateTapCounter(0);
    }

    public void FacePlantTapsUpdated(int tapsRemaining) {
        this.gameHUD.UpdateTapCounter(tapsRemaining);
    }

    /// <summary>
    /// Multiplier and MegaDate are handled here; every other power-up goes to the player mover.
    /// </summary>
    public void PickedUpPowerUp(PowerUp powerUp, bool fromGround) {
        AudioController.Play(DataModule.powerupPickUpSFXName);

        switch (powerUp) {
            case PowerUp.Multiplier:
                this.StartMultiplier();
                break;
            case PowerUp.MegaDate:
                DataModule.Instance().IncrementMegaDateCount();
                this.gameHUD.AddDate();
                break;
            default:
                this.playerMover.ActivatePowerUp(powerUp);
                break;
        }
    }

    public void PowerUpStarted(PowerUp powerUp) {
        if(powerUp == PowerUp.Magnet) {
            this.platformGenerator.MagnetStarted(true);
        } else if(powerUp == PowerUp.PowerSlide) {
            // A power slide doubles speed (at least 1500) and starts the one-second power drain.
            this.powerSlideBarTimer = 1.0f;
            this.gameSpeed = this.gameSpeed * 2f;
            this.gameSpeed = Mathf.Max(1500f, this.gameSpeed);
        }
    }

    public void PowerUpStopped(PowerUp powerUp) {
        if (powerUp == PowerUp.Magnet) {
            this.platformGenerator.MagnetStarted(false);
        } else if (powerUp == PowerUp.PowerSlide) {
            // Leaving a power slide halves speed, floored at ultimateMinSpeed, and grants a grace
            // period.
            this.gracePeriodTimer = GameBalancing.gracePeriod;
            this.melleroBlinker.StartBlinking(GameBalancing.gracePeriod, .1f);
            this.gameSpeed = this.gameSpeed * 0.5f;
            this.gameSpeed = Mathf.Max(ultimateMinSpeed, this.gameSpeed);
        }
    }

    public void SpeedBoostStarted() {
        this.gameSpeed = this.gameSpeed * 1.7f;
        this.gameSpeed = Mathf.Max(1500f, this.gameSpeed);
    }

    public void SpeedBoostStopped() {
        this.gameSpeed = this.gameSpeed / 1.5f;
        this.gameSpeed = Mathf.Max(ultimateMinSpeed, this.gameSpeed);
    }

    public void BouncedOnHighDistanceMarker() {
        playerMover.BounceOffObject(BounceOff.Marker);
        playerMover.StartSpeedBoost();
    }

    public void CloseTutorial() {
        this.UnPause(false);
        this.gameHUD.HideTutorialPopup();
        this.playerMover.FingerUp();
    }

    public void DoSmackDown() {
        this.platformGenerator.SmackDown();
    }

    public void FallInLake() {
        this.playerMover.BounceOffObject(BounceOff.Lake);
    }

    public void FallInGap() {
        Debug.Log("FALL IN GAP!");
        this.playerMover.FallInGap();
    }

    #region utilities

    /// <summary>
    /// Removes 20 power per second while above 20. At 20 or less it removes the rest, leaving power
    /// at 0, not below, so no game over, and does not restart the timer.
    /// </summary>
    void PowerSlideBarTimeUp() {     // each second we lose 20%
        if (this.playerMover.currentPowerUp != PowerUp.PowerSlide) {
            return;
        }

        if (power > 20) {
            AddPower(-20f);
            this.powerSlideBarTimer = 1.0f;
        } else {
            AddPower(-power);
        }
    }

    /// <summary>
    /// The achievement check uses the distance from before this update.
    /// </summary>
    void SetDistance(int someDistance) {
        if (DataModule.tutorialIntroOn == false && someDistance != this.distance) {
            TryShowAchievement(AchievementType.MetersRan, this.distance);
        }
        int oldDistance = this.distance;
        this.distance = someDistance;
        this.distance -= this.tutorialDistance;         // remove the distance the player had to run in the tutorial
        this.distance += this.continueDistance;         // we set this when continuing a game
        // Score moves by the change in distance; e.g. old 100 and new 105 add 5 points. A drop
        // lowers the score, clamped at 0 in AddScore.
        this.AddScore(-(oldDistance - this.distance));
        this.gameHUD.UpdateDistance();
    }

    void AddFruit(int someFruit) {
        this.numApples += someFruit;
        this.gameHUD.UpdateApples();
    }

    void AddScore(int someScore) {
        AddScore(someScore, Vector3.zero);
    }

    void AddScore(int amount, Vector3 position) {
        this.score += amount;
        this.score = Mathf.Max(0, score);
        this.gameHUD.UpdateScore();
    }

    void AddPower(float amount) {
        AddPower(amount, Vector3.zero);
    }

    void AddPower(float amount, Vector3 position) {
        // Crossing 100 from below starts a power slide; e.g. 90 + 15 triggers it and power is
        // capped at 100. Gains while already at 100 do not.
        if (power < 100f && power + amount >= 100) {
            PickedUpPowerUp(PowerUp.PowerSlide, false);

            if(DataModule.Instance().DoneTutorialWithStage(TutorialStage.FillPowerMeter)) {        //  this does something only the first time
                platformGenerator.RemoveOffScreenItemsWithTag("Apple");
            }
        }

        this.power += amount;
        this.power = Mathf.Min(100, this.power);
        this.gameHUD.UpdatePower();

        // Power below zero ends the game; exactly zero does not.
        if (this.power < 0) {
            GameOver(GameOverReason.NoPower);
        }
    }

    #region multiplier

    public void CreatedX2Multiplier() {
        this.createdMultiplier = true;
    }

    void StartMultiplier() {
        this.TryShowAchievement(AchievementType.MultiplierAchieved);

        this.twoMultiplierOn = true;
        this.gameHUD.UpdateX2Indicator();
    }

    void StopMultiplier() {
        this.twoMultiplierOn = false;
        this.gameHUD.UpdateX2Indicator();
    }

    #endregion

    /// <summary>
    /// Repeat calls after the first do nothing. showResultsTimer lets Update call ShowContinueGame
    /// after a second.
    /// </summary>
    void GameOver(GameOverReason reason) {
        // if game is already over, nothing to do
        if (IsGameRunning() == false) {
            return;
        }

        Debug.Log("GameOver! Reason:" + reason);

        this.gameState = GameState.GameOver;
        this.playerMover.Die(reason);

        this.gameHUD.ShowGameOver();

        this.showResultsTimer = 1f;

        this.platformGenerator.StopEnemyAnimations();
        this.monsterMover.StopAnimation();

        // Logs a "gameover" analytics event with this round's distance, score, minutes played and
        // total fruit.
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("distance", "" + this.distance);
        eventParameters.Add("score", "" + this.score);
        eventParameters.Add("time", "" + this.elapsedTime.TotalMinutes);
        eventParameters.Add("totalFruit", "" + DataModule.totalApples);
        FlurryCrossPlatform.Instance().LogEvent("gameover", false, eventParameters);

        AudioController.StopMusic();

        // The int Range excludes 7, so each of the seven die tracks can be chosen.
        int whichDieMusic = UnityEngine.Random.Range(0, 7);
        switch(whichDieMusic) {
            case 0:
                AudioController.PlayMusic("Candyland Die Music B Long");
                break;
            case 1:
                AudioController.PlayMusic("Candyland Die Music B Short");
                break;
            case 2:
                AudioController.PlayMusic("Candyland Main Music Die 1");
                break;
            case 3:
                AudioController.PlayMusic("Candyland Main Music Die 2");
                break;
            case 4:
                AudioController.PlayMusic("Candyland Main Music Die 3");
                break;
            case 5:
                AudioController.PlayMusic("Candyland Main Music Die 4");
                break;
            case 6:
                AudioController.PlayMusic("Candyland Main Music Die 5");
                break;
        }
    }
    
    public void ShowContinueGame() {
        // The high score and distance are read for the results menu before FinishedGame gets this
        // round's results.
        MenuManager.Instance.SetupResultsMenu(this.distance, this.score, this.numApples, DataModule.Instance().GetCurrentHighScore(), DataModule.Instance().GetCurrentHighDistance());
        DataModule.Instance().FinishedGame(this.score, this.distance, this.numApples);
        MenuManager.Instance.ShowContinueGame(this.distance);
    }

    public void ShowResults() {
        MenuManager.Instance.ShowResultsMenu();
    }

    #region Tutorials
    /// <summary>
    /// Non-intro tutorials pause the game until CloseTutorial unpauses it.
    /// </summary>
    void TryShowTutorial(TutorialStage stage) {
        Tutorial tutorial = DataModule.Instance().CheckForStartTutorialStage(stage);
        if(tutorial != null) {
            if(tutorial.isIntro == false) {
                this.Pause();                       // pause game while tutorial is open
            }
            this.gameHUD.ShowTutorialPopup(tutorial);
        }
    }

    public void UpdateTutorialPopup(Tutorial tutorial) {
        this.gameHUD.UpdateTutorialPopup(tutorial);
    }

    public void CountdownToNextIntroTutorial(float timeToNext) {
        this.nextIntroTutorialTimer = timeToNext;
    }

    public void IntroTutorialFinished() {
        this.gameHUD.ShowFruitHUD();
        this.gameHUD.ShowDistanceHUD();

        this.score = 0;
        pausedElapsedTime = new TimeSpan(0);
        startDateTime = DateTime.Now;

        // Storing the current distance here makes SetDistance restart counting from about zero;
        // score and clock are cleared too.
        this.tutorialDistance = distance;

        int newDistance = Mathf.RoundToInt(this.gameCameraMover.transform.position.x * GameBalancing.gameWorldToDistanceFactor);
        this.SetDistance(newDistance);
    }
    #endregion

    #region achievements

    public void TryShowAchievement(AchievementType type) {
        // -1 is passed when the achievement has no value to test.
        this.TryShowAchievement(type, -1);
    }

    public void TryShowAchievement(AchievementType type, int value) {
        Achievement achievement = DataModule.Instance().TestAchievementType(type, value);
        if(achievement != null) {
            this.gameHUD.QueueAchievementEarned(achievement);
        }
    }

    public void TryShowAchievement(AchievementType type, EnemyType enemyType) {
        Achievement achievement = DataModule.Instance().TestAchievementType(type, enemyType);
        if(achievement != null) {
            this.gameHUD.QueueAchievementEarned(achievement);
        }
    }

    #endregion

    #endregion

    #region particle FX

    public void CreateApplePickupFX(Vector3 position) {
        // The effect is parented to this manager and destroyed after one second.
        GameObject gobj = (GameObject)Instantiate(applePickupPrefab);
        gobj.transform.parent = this.transform;
        gobj.transform.position = position;
        Destroy(gobj, 1.0f);
    }

    public void CreateMegaDatePickupFX(Vector3 position) {
        GameObject gobj = (GameObject)Instantiate(megaDatePickupPrefab);
        gobj.transform.parent = this.transform;
        gobj.transform.position = position;
        Destroy(gobj, 2.0f);
    }

    #endregion

    void Cheat_GameOver() {
        AudioController.Play(DataModule.buttonSFXName);
        this.GameOver(GameOverReason.NoPower);
    }

    void Cheat_Power() {
        AudioController.Play(DataModule.buttonSFXName);
        // From any power below 100, this crosses the threshold and starts a power slide.
        this.AddPower(100f);
    }

    void Cheat_Speedboost() {
        AudioController.Play(DataModule.buttonSFXName);
        this.playerMover.StartSpeedBoost();
    }
}
