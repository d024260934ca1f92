using UnityEngine;

public class GameBalancing {
	
	// these values are multiplied to convert between real world progression and distance in screen
	public static float gameWorldToDistanceFactor = 0.01f;
	
	// in-game power ups
	public static float regularApplePower = 1.35f;
	
	// facePlant
	public static int facePlantTaps = 3;
	
	// orange juice and super hot
	public static float powerUpDuration = 5f; // seconds, not milliseconds
	
	
	// magnet
	public static float magnetPowerUpDuration = 8f; // seconds, not milliseconds
	
	public static float speedBoostDuration = 0.8f; // seconds, not milliseconds
	
	public static float fastFacePlantTime = 1f; // seconds, not milliseconds
	
	public static float gracePeriod = 2f; // seconds, not milliseconds
	
	public static int multiplierAvailableSecs = 180;
	
	
	
	
	public static bool easyBuyLevels = false;
	public static bool easyBuyCharacters = false;
	public static bool googleIAPDebugLog = false;
	public static bool quickUnlockMeters = false;
	
	
	public static int enemyDamage = 20;
	public static int enemyScore = 100;
	
	/// <summary>
	/// Seconds on the die timer when a run begins.
	/// </summary>
	public static float dieTimerStart = 40f;
	
	public static float dieTimerMax = 30f;
	public static float dieTimerShowMonster = 10f;
	
	public static float distancePer20Pc = 420;
	
	public static float facePlantSpeedLoss = 0.2f;
	
	// debug
	public static bool showDebugInfo = false;
	public static bool showDebugButtons = false;
	public static bool showFPS = false;
	
	public static float speedUpTraining = 2f;
	
	public static bool dynamicScreenPos = false;
	
	public static bool appleMagnet = false;
	
	public static bool runForever = false;
	
	public static bool chooseObject = false;
	public static bool quickHighDistanceMarker = false;
	public static bool haveLotsOfFruit = false;
	
	public static bool quickDie = false;
	public static bool quickLake = false;
	public static bool superFruit = false;
	public static bool chooseEnemy = false;
	
	public static bool canAlwaysContinue = false;
	
	// always show the unlock level button
	public static bool alwaysShowUnlock = false;
	
	public static bool earlyDate = false;
	
	public static bool alwaysShowRateUs = false;
	
	/// <summary>
	/// Added to the play count after a declined prompt to get the next prompt threshold.
	/// </summary>
	public static int rateUsGamePeriod = 5; // play at least 5 games between "rate us" prompts
	public static bool alwaysShowVibrateOption = false;
	
	
	public static float melleroScreenPos = 0.25f;
	
	/// <summary>
	/// Used with continueGameMin, which sets a floor of 20 meters.
	/// </summary>
	public static float continueGamePc = 0.33f;
	public static int continueGameMin = 20; // 20 meters minimum
	
	public static int maxMegaDates = 3;
	
	
	
	public static Vector3 BackButtonScreenPos() {
		// Fractions of the screen size keep the button in the same relative place at any
		// resolution; z is zero for screen space.
		return new Vector3(Screen.width * 0.94f, Screen.height * 0.88f, 0f);
	}
	
}
