/*
 * Streams an endless side-scrolling level ahead of the camera. Each frame Update checks whether
 * the last ground platform or the last floating platform ends less than 1.5 camera widths ahead of
 * the camera; if so, MakeGround or MakeFloater picks a size and gap and hands them to
 * GeneratePlatform. GeneratePlatform reuses the leftmost of twelve pooled Platform objects and may
 * place the high-distance marker on it. If no marker is placed, it calls MakeObjectsOnPlatform
 * once per platform part to roll for apples, enemies or power-ups. The last-platform,
 * last-distance and pattern fields carry state between calls so spacing rules hold across
 * platforms. Awake builds the pool, and Reset must run before play, since it seeds the date
 * threshold and points ground generation back at the first platform.
 */
using UnityEngine;
using System;

public class PlatformGenerator : MonoBehaviour {
	/// <summary>
	/// Base distance before the first mega date can appear; Reset adds a random offset of up to
	/// plus or minus DateThresholdRandomOffset.
	/// </summary>
	public const float DateThresholdStart = 2000f;
	/// <summary>
	/// Each placed date multiplies the threshold by this, e.g. 2000 becomes 3000 before the random
	/// offset. Update also uses it as the look-ahead in camera widths.
	/// </summary>
	public const float DateThresholdMultiplier = 1.5f;
	public const float DateThresholdRandomOffset = 250f;
	
	/// <summary>
	/// Platform sizes, gaps and apple counts are multiples of this block size. With the defaults, a
	/// full ground platform is 18 * 200 = 3600 wide and 2 * 200 = 400 tall.
	/// </summary>
	public int blockSize = 200;
	public int maxBlocksWidth = 18;
	public int maxBlocksHeight = 2;
	
	public GameObject platformPrefab;
	public GameObject applePrefab;
	public GameObject minionNormalPrefab;
	public GameObject minionBouncingPrefab;
	public GameObject minionSkittlePrefab;
	public GameObject minionSpiderPrefab;
	public GameObject bubblePickupPrefab;
	public GameObject magnetPickupPrefab;
	public GameObject multiplierPickupPrefab;
	public GameObject megaDatePickupPrefab;
	
	public Transform platformHolder;
	public HighDistanceMarker highDistanceMarker;
	public Platform firstPlatform;
	
	/// <summary>
	/// Index into the fixed list of training enemy steps in TrainingEnemyRequired; it only ever
	/// increases until Reset.
	/// </summary>
	private int trainingStage;
	
	/// <summary>
	/// The right edge of this platform decides when Update makes the next ground piece.
	/// ResetPlatformPool points it at firstPlatform.
	/// </summary>
	private Platform lastGroundPlatform;
	/// <summary>
	/// Null until the first floater of a run exists; GetFloaterContentEndPoint then uses a
	/// camera-based end point instead.
	/// </summary>
	private Platform lastFloaterPlatform;
	/// <summary>
	/// Counts ground and lake platforms only, not floaters, and is passed to Platform.Setup.
	/// </summary>
	private float platformCount;
	private bool lastWasLake;
	private bool lastFloaterHasMinion;
	private bool lastFloaterWasLevel3;
	private bool lastFruitPatternWasCurveOff;
	
	/// <summary>
	/// World x of the last platform that received a power-up. GeneratePowerUpOnPlatform requires
	/// nine camera widths from it.
	/// </summary>
	private float lastPowerUpDistance;
	/// <summary>
	/// World x of the last platform that got apples. If the next platform is over one camera width
	/// away, MakeObjectsOnPlatform forces apples onto it.
	/// </summary>
	private float lastFruitDistance;
	
	private float lastDateDistance;
	private float currentDateThreshold;
	
	/// <summary>
	/// Only values below NumRegular are picked at random. CurveOff is then filtered to part 2 of
	/// floaters.
	/// </summary>
	private enum FruitPattern {
		HorizontalGround,
		HorizontalAir,
		DiagonalUp,
		DiagonalDown,
		VerticalStack,
		Diamond,
		Triangle,
		CurveOff,
		NumRegular,
		DiagonalBigSlideDown,
		None
	}

	// --- Pooling ---
	private GameObject[] platformPool;

	/// <summary>
	/// The pool must exist before Reset runs, because Reset calls ResetPlatformPool.
	/// </summary>
	public void Awake () {
		CreatePlatformPool();
		ChangeFirstPlatformForLevel();
	}

	/// <summary>
	/// Reset puts all pooled platforms back far to the left, so generation restarts right after
	/// firstPlatform.
	/// </summary>
	public void Reset () {
		ResetPlatformPool();
		platformCount = 0;
		lastPowerUpDistance = 0;
		lastFruitDistance = 0;
		trainingStage = 0;
		lastWasLake = false;
		lastFloaterPlatform = null;
		
		highDistanceMarker.gameObject.SetActive(false);
		// The marker stays hidden until TryAndPlaceMarkerOverPoints finds a ground platform
		// spanning the best distance.
		highDistanceMarker.SetupForLevelMeta(DataModule.Instance(false).GetMetaForCurrentLevel(), true);
		
		lastDateDistance = GameManager.Instance.distance;
		// With earlyDate the first date comes after 400 ± 250 distance instead of 2000 ± 250.
		float dateStart = GameBalancing.earlyDate ? 400f : DateThresholdStart;
		currentDateThreshold = dateStart + UnityEngine.Random.Range(-DateThresholdRandomOffset, DateThresholdRandomOffset);
	}
	
	private float GetGroundContentEndPoint () {
		return lastGroundPlatform.transform.position.x + lastGroundPlatform.myWidth;
	}
	
	private float GetFloaterContentEndPoint () {
		if (lastFloaterPlatform == null) {
			// Before any floater exists, the first one starts 1.25 camera widths ahead of the
			// camera.
			return Camera.main.transform.position.x + UtilityFunctions.GetCamWorldWidth() * 1.25f;
		}
		
		return lastFloaterPlatform.transform.position.x + lastFloaterPlatform.myWidth;
	}

	void Update () {
		if ( ! GameManager.Instance.IsGameRunning() )  return;
		// Content is kept generated at least 1.5 camera widths past the camera, or 0.75 during the
		// tutorial intro.
		float minContentCameraFocusDiff = UtilityFunctions.GetCamWorldWidth() * DateThresholdMultiplier;
		if (DataModule.tutorialIntroOn) {
			minContentCameraFocusDiff *= 0.5f;
		}
		
		float contentEndPoint = GetGroundContentEndPoint();
		
		// Each frame makes at most one ground and one floating platform, so a large gap closes
		// over several frames.
		if ( Camera.main.transform.position.x + minContentCameraFocusDiff > contentEndPoint ) {
			MakeGround(contentEndPoint);
		}
		
		float floaterContentEndPoint = GetFloaterContentEndPoint();
		if ( Camera.main.transform.position.x + minContentCameraFocusDiff > floaterContentEndPoint ) {
			MakeFloater(floaterContentEndPoint);
		}
	}
	
	private void ChangeFirstPlatformForLevel () {
		// Re-skins each block sprite of the starting platform with the current level's middle
		// blocks, cycling through them; with 3 variants the blocks get 1, 2, 3, 1, 2, and so on.
		tk2dSprite[] blockSprites = firstPlatform.transform.FindChild("FrontSpriteHolder").GetComponentsInChildren<tk2dSprite>();
		
		int count = 0;
		foreach (tk2dSprite sprite in blockSprites) {
			int middleBlockNum = (count % DataModule.currentLevel.numForegroundMiddleBlocks) + 1;
			
			sprite.SetSprite(DataModule.currentLevel.foregroundBlocksSpriteCollectionData, "middleblock_" + middleBlockNum);
			count++;
		}
	}

	// --- Pooling ---

	private void CreatePlatformPool () {
		// Twelve platforms are created once and recycled, so at most twelve ground and floating
		// platforms exist at a time.
		platformPool = new GameObject[12];
		
		for (int i = 0; i < platformPool.Length; i++) { 
	        GameObject instance = Instantiate(platformPrefab) as GameObject;
			instance.transform.parent = platformHolder;
			
			platformPool[i] = instance;
			
			Platform platform = instance.GetComponent<Platform>();
			// Each pooled platform is built for the largest size, 18 by 2 blocks, so Setup can
			// later shrink it to any size.
			platform.CreateForPool( maxBlocksWidth*blockSize, maxBlocksHeight*blockSize );
		}
		
		ResetPlatformPool();
	}

	private void ResetPlatformPool () {
		for (int i = 0; i < platformPool.Length; i++) {
			GameObject platformObject = platformPool[i];
			// Parking spots run from -5000 down to -60000. These x values are lower than anything
			// built ahead of the camera, so GetOldestPlatformObjInPool uses them first.
			platformObject.transform.position = new Vector3(-5000*(i+1), 0, 0);
			platformObject.name = "Unused_platform_" + i;
			Platform platform = platformObject.GetComponent<Platform>();
			platform.ResetForPool();
		}
		
		lastGroundPlatform = firstPlatform;
	}
	
	/// <summary>
	/// Returns the platform with the smallest world x, the one furthest behind the player, as the
	/// next to recycle.
	/// </summary>
	private GameObject GetOldestPlatformObjInPool () {
		GameObject oldest = platformPool[0];
		foreach (GameObject platformObject in platformPool) {
			if (platformObject == null) {
				Debug.LogError("Pool object is null!");
			}
			else if (platformObject.transform.position.x < oldest.transform.position.x) {
				oldest = platformObject;
			}
		}
		return oldest;
	}

	// --- Platform generation ---

	private void MakeGround (float contentEndPoint) {
		// Gives a one in four chance of a lake; quickLake forces that roll and ShouldntMakeLake
		// rules it out.
		int rand = UnityEngine.Random.Range(0,4);
		if (GameBalancing.quickLake)  rand = 0;
		
		if (GameManager.Instance.playerMover.ShouldntMakeLake())  rand = 1000;
		
		bool makeLake = (rand == 0 && ! DataModule.tutorialIntroOn && ! GameManager.Instance.IsGameStartSequence() && ! lastWasLake);		//We don't want to make lakes in the intro, or if the last thing generated was a lake
		
		if (makeLake) {
			lastWasLake = true;
			
			// Lakes are three blocks wide, 600 with the defaults, and carry no objects.
			int w = 3 * blockSize;		//Don't leapfrog it!
			int h = maxBlocksHeight * blockSize;
       
			GeneratePlatform(contentEndPoint, w, h, 0, 0, PlatformType.Lake, "lake");
		}
		else {
			lastWasLake = false;
			
			// Normal ground is always the full 18 blocks and allows objects.
			int w = maxBlocksWidth * blockSize;
			int h = maxBlocksHeight * blockSize;
       
			GeneratePlatform(contentEndPoint, w, h, 0, 1, PlatformType.Normal, "ground");
		}
	}

	private void MakeFloater (float contentEndPoint) {
		// No floaters during the tutorial intro or the start sequence.
		if (DataModule.tutorialIntroOn || GameManager.Instance.IsGameStartSequence())  return;
		
	    // Reset per floater. If the floater gets an enemy, GenerateEnemyOnPlatform sets it, and
	    // the next ground enemy before distance 2500 is then skipped.
	    lastFloaterHasMinion = false;
		
		// A big floater needs the previous floater to be low and the last fruit pattern not to be
		// CurveOff, then wins a one-in-two roll.
		bool makeBig = ( ! lastFloaterWasLevel3 && ! lastFruitPatternWasCurveOff && UnityEngine.Random.Range(0, (lastFloaterWasLevel3 ? 4 : 2)) == 0 );		//Sometimes make a big one, if the last one wasn't big. But never if the last pattern was a CurveOff
		
		if (lastFloaterPlatform == null)  makeBig = false;		//At the start, the first floater should always be a base level 2 one
		
		int blank;
		
			if (makeBig) {
				// Gap before the floater in blocks: 1 to 4 for a big floater and 1 to 17 for a low
				// one, since int Random.Range excludes the top. After a CurveOff the minimum is 4
				// blocks, which leaves room for the fruit that curves past the previous floater's
				// end.
				blank = UnityEngine.Random.Range((lastFruitPatternWasCurveOff ? 4 : 1),5);			//Space more, if after a CurveOff pattern
			}
			else {
				blank = UnityEngine.Random.Range((lastFruitPatternWasCurveOff ? 4 : 1),18);
			}
		
		contentEndPoint += (blank * blockSize);
		
		// Floater width is 2 to 17 blocks, so 400 to 3400 with the defaults.
		int skyNumBlocks = UnityEngine.Random.Range(2, maxBlocksWidth);
		if (makeBig) {
			skyNumBlocks = UnityEngine.Random.Range(2, maxBlocksWidth);		//Different to wide ones, for now the same
		}
		
		int w = skyNumBlocks * blockSize;
		int h = 1 * blockSize;
		
		// Floaters are one block tall and sit at 500 (low) or 700 (big) above the holder.
		int floaterY = Mathf.RoundToInt( (makeBig ? 3.5f : 2.5f) * blockSize );
		
		string id = (makeBig ? "level3floater" : "level2floater");
		
		GeneratePlatform(contentEndPoint, w, h, floaterY, 1, PlatformType.Floating, id);
		
		lastFloaterWasLevel3 = makeBig;
	}

	private Platform GeneratePlatform (float xPos, int width, int height, float y, int allowObjects, PlatformType type, string id) {
		// Recycles the leftmost pooled platform; its old objects are expected to be handled by
		// Setup.
		GameObject instance = GetOldestPlatformObjInPool();
	    instance.SetActive(true);
		
		instance.transform.parent = platformHolder;
		
		// x is set in world space, then y and z in the holder's local space, so the holder's
		// offset applies vertically.
		instance.transform.position = new Vector3(xPos, 0, 0);
		Vector3 pos = instance.transform.localPosition;
		pos.y = y;
		pos.z = 0;
		instance.transform.localPosition = pos;
	    
		Platform platform = instance.GetComponent<Platform>();
		PlatformType platformType = type;
		// When the level marks lakes as gaps, the Gap type goes to Setup. The local type stays
		// Lake, so the object and bookkeeping checks below still see a lake.
		if (type == PlatformType.Lake && DataModule.currentLevel.lakesAreGaps)  platformType = PlatformType.Gap;		//Act like lakes for onscreen placement/ visible content etc. But be not rendered
		platform.Setup(width, height, platformType, platformCount, id);
		
		bool usedMarker = false;
		
		if ( ! DataModule.tutorialIntroOn ) {
			// A ground platform carrying the high-distance marker gets no other objects.
			usedMarker = CheckForMarkers(platform);
		}
		
	    if (!usedMarker && allowObjects > 0 && ! GameManager.Instance.IsGameStartSequence() && type != PlatformType.Lake) {
	      // Platforms at least four blocks wide get objects on two parts, around 25% and 75% of
	      // the width. Narrower ones get one set around the middle.
	      if (width >= 4*blockSize) {
	        MakeObjectsOnPlatform(platform, 1);
	        MakeObjectsOnPlatform(platform, 2);
	      }
	      else {
	      	MakeObjectsOnPlatform(platform, 0);
	      }
	    }
		
		// Lakes count as ground here, so the next ground piece follows the lake's end.
		if (type != PlatformType.Floating) {
			lastGroundPlatform = platform;
			platformCount ++;
		}
		else {
			lastFloaterPlatform = platform;
		}
			
		return platform;
	}

	// --- Objects ---
	
	private void MakeObjectsOnPlatform (Platform platform, int platformPart) {
		// Clearing this on each part means a CurveOff only spaces out the next floater if it was
		// rolled on the last part filled.
		if (platform.myType == PlatformType.Floating)  lastFruitPatternWasCurveOff = false;		//Reset in the case that CurveOff was used on both parts of the floater (unlikely)
		
		if (DataModule.tutorialIntroOn) {
			// During the tutorial intro only the power meter stage gets apples, and only until
			// that stage is complete.
			if (DataModule.currentTutorialStage == TutorialStage.FillPowerMeter && ! DataModule.Instance(false).CheckTutorialComplete(TutorialStage.FillPowerMeter)) {
				GenerateApplesOnPlatform(platform, DataModule.currentTutorialStage, platformPart);
			}
			return;
		}
		
		int enemyChance = 10;		//It's INVERSE, we want a 30% chance of an enemy after 1000 meters
		float progressionFactor = 0.002f;

		if (platform.myType == PlatformType.Normal) {
			// enemyChance is raised only on ground, by 1 per 500 distance, e.g. 10 + 5000 * 0.002
			// = 20, and capped at 32 below.
			enemyChance = Mathf.RoundToInt(10f + (GameManager.Instance.distance * progressionFactor));
		}
		enemyChance = Mathf.Min(enemyChance, 32);
		
		// Rolls 0 and 1 pick bubble or magnet, rolls 2 to enemyChance pick an enemy, the next ten
		// pick apples, and the rest leave the part empty. The ground range is 40 instead of 30, so
		// power-ups are rarer there.
		int order = UnityEngine.Random.Range(0, platform.myType == PlatformType.Floating ? 30 : 40);		//Higher number on ground, so less bubbles etc
		if (GameBalancing.chooseObject)  order = 98;
		
		//Bubbles and Magnets now happen accross whole game..
		
		if (order == 0 || order == 1) {
			//Telling off people opening the app and waiting 10 minutes before instatrying...
			
			if (platform.myType == PlatformType.Floating) {		//We can make Multipliers under floaters
				// A floater roll of 0 or 1 becomes the one x2 multiplier per run, once the run has
				// lasted long enough.
				if (GameManager.Instance.elapsedTime.TotalSeconds > GameBalancing.multiplierAvailableSecs && ! GameManager.Instance.createdMultiplier) {		//Be soft on people who wait untill the end of the game to hit it and survive
					order = 99;
				}
			}
		}
		
		// Overrides every other roll with a mega date once a floater is past the current date
		// threshold and the player is not at the maximum.
		if ( ! DataModule.Instance(false).HasMaxMegaDates() && platform.myType == PlatformType.Floating && (GameManager.Instance.distance - lastDateDistance) > currentDateThreshold ) {
			order = 98;
		}
		
		if (GameManager.Instance.playerMover.currentPowerUp == PowerUp.PowerSlide) {
			// During Power Slide these rolls leave the part empty instead of falling back to
			// another object.
			if (order == 0 || order == 1 || order == 99 || order == 98)  return;		//No powerups or X2 if doing Power Slide
		}
		
		//Prevent fruit overlapping
		float fruitDist = Mathf.Abs(platform.transform.position.x - lastFruitDistance);
		// Apples are forced when the last apples are more than one camera width away.
		// lastFruitDistance starts at 0, so the first platforms past that width get apples.
		if (fruitDist > UtilityFunctions.GetCamWorldWidth() * 1f) {
			GenerateApplesOnPlatform(platform, TutorialStage.Unknown, platformPart);
			return;
		}
		
		float gameDist = GameManager.Instance.distance * GameBalancing.speedUpTraining;
		// Before the level's training distance, the part gets the next scripted enemy if one is
		// due, otherwise apples two times in three. The roll above is ignored.
		if (gameDist < DataModule.currentLevel.trainingMinionDistance) {
			int trainingEnemy = TrainingEnemyRequired();
			if (trainingEnemy >= 0) {
				GenerateEnemyOnPlatform(platform, platformPart, trainingEnemy);
			}
			else {
				int fruitRoll = UnityEngine.Random.Range(0,3);
				if (fruitRoll != 0) {
					GenerateApplesOnPlatform(platform, TutorialStage.Unknown, platformPart);
				}
			}
		}
		else if (order == 0) {
			GeneratePowerUpOnPlatform(PowerUp.Bubble, platform, false, platformPart);
		}
		else if (order == 1) {
			GeneratePowerUpOnPlatform(PowerUp.Magnet, platform, false, platformPart);
		}
		else if (order == 99) {
			// The run only records its multiplier if the power-up spacing check let it be placed.
			if (GeneratePowerUpOnPlatform(PowerUp.Multiplier, platform, false, platformPart) ) {
				GameManager.Instance.CreatedX2Multiplier();
			}
		}
		else if (order == 98) {
			Debug.Log ("Date placed! current distance: " + GameManager.Instance.distance);
			GeneratePowerUpOnPlatform(PowerUp.MegaDate, platform, false, platformPart);
			// Starts the next, longer distance interval from the current distance.
			GetNextDateThreshold();
		}
		else if (order <= enemyChance) {
			GenerateEnemyOnPlatform(platform, platformPart, -1);
		}
		else if (order <= enemyChance + 10) {
			GenerateApplesOnPlatform(platform, TutorialStage.Unknown, platformPart);
		}
	}
	
	//Increasing minion slowly
	public int TrainingEnemyRequired () {
		float gameDist = GameManager.Instance.distance * GameBalancing.speedUpTraining;
		int enemyIndex = -1;
		if (trainingStage == 0 && gameDist > 350)  enemyIndex = 0;
		if (trainingStage == 1 && gameDist > 733)  enemyIndex = 0;
		if (trainingStage == 2 && gameDist > 867)  enemyIndex = 1;
		if (trainingStage == 3 && gameDist > 1100)  enemyIndex = 0;
		if (trainingStage == 4 && gameDist > 1200)  enemyIndex = 1;
		if (trainingStage == 5 && gameDist > 1300)  enemyIndex = 2;
		if (trainingStage == 6 && gameDist > 1400)  enemyIndex = 0;
		if (trainingStage == 7 && gameDist > 1500)  enemyIndex = 1;
		if (trainingStage == 8 && gameDist > 1600)  enemyIndex = 2;
		if (trainingStage == 9 && gameDist > 1700)  enemyIndex = 3;
		
		if (enemyIndex >= 0)  trainingStage ++;
		
		return enemyIndex;
	}

	private void GenerateApplesOnPlatform (Platform platform, TutorialStage stage, int platformPart) {
		GenerateApplesOnPlatform(platform, stage, FruitPattern.None, platformPart);
	}

	private void GenerateApplesOnPlatform (Platform platform, TutorialStage stage, FruitPattern pattern, int platformPart) {
	    // One apple per 200 units of width, e.g. 3600 gives 18. A half part gets 40% of that
	    // rounded, so 7.
	    int appleCount = Mathf.RoundToInt(platform.myWidth / 200f);
		if (platformPart != 0)  appleCount = Mathf.RoundToInt(appleCount*0.4f);
		
		if (pattern == FruitPattern.None) {
			pattern = (FruitPattern)UnityEngine.Random.Range(0, (int)FruitPattern.NumRegular);
		}
		
		// Keeps re-rolling until the pattern is not CurveOff, unless this is part 2 of a floater,
		// whose fruit then arcs past the platform's right end.
		while (pattern == FruitPattern.CurveOff && (platform.myType != PlatformType.Floating || platformPart == 1) ) {		//Re-pick CurveOff patterns if we aren't on platform part 2 of a Floating platform. We also do the first (platformPart == 1) so there isn't a gap at the start
			pattern = (FruitPattern)UnityEngine.Random.Range(0, (int)FruitPattern.NumRegular);
		}
		
		if (pattern == FruitPattern.HorizontalAir && platform.myType == PlatformType.Floating) {
			pattern = FruitPattern.HorizontalGround;
		}
		
		if (pattern == FruitPattern.HorizontalGround && platform.myType == PlatformType.Normal) {
			pattern = FruitPattern.HorizontalAir;
		}
		
		// Ground platforms always end up with a single row high in the air, whatever was rolled.
		if (platform.myType == PlatformType.Normal) {
			pattern = FruitPattern.HorizontalAir;
		}
		
		// Shaped patterns use fixed counts, because GetFruitLayout sets fixed indices for them.
		if (pattern == FruitPattern.VerticalStack) {
			appleCount = (platform.myType == PlatformType.Normal ? 3 : UnityEngine.Random.Range(3,5));
		}
		else if (pattern == FruitPattern.Diamond) {
			appleCount = 4;
		}
		else if (pattern == FruitPattern.Triangle) {
			appleCount = 3;
		}
		else if (pattern == FruitPattern.CurveOff) {
			appleCount = 6;
			lastFruitPatternWasCurveOff = true;
		}
		
		Vector2[] layout = GetFruitLayout(pattern, appleCount, platform, platformPart);
		
	    for (int i=0; i<appleCount; i++) { 
	      GameObject instance = Instantiate(applePrefab) as GameObject;
	      instance.transform.parent = platform.objectHolder;

	      instance.transform.localPosition = new Vector3(layout[i].x, layout[i].y, 0);
	      
		  ApplePickup apple = instance.GetComponentInChildren<ApplePickup>();
		  apple.Setup();
	    }
		
		// Records the platform's x, not the apples', for the one-camera-width spacing check.
		lastFruitDistance = platform.transform.position.x;
	}
	
	private Vector2[] GetFruitLayout (FruitPattern pattern, int numObjects, Platform platform, int platformPart) {
	    float spacing = 90f;
		
		Vector2[] positions = new Vector2[numObjects];
		
		//Fill pattern in
		for (int i=0; i<numObjects; i++) { 
			// A part covers 45% of the width: part 1 is shifted 10% from the left and part 2 60%.
			float partTotalWidth = platformPart == 0 ? platform.myWidth : platform.myWidth*0.45f;
			
			positions[i].x = UtilityFunctions.GetSpreadPositionAcrossWidth(i, numObjects, partTotalWidth);
			
			if (platformPart == 1)  positions[i].x += platform.myWidth*0.1f;
			if (platformPart == 2)  positions[i].x += platform.myWidth*0.6f;
			
			if (pattern == FruitPattern.HorizontalGround) {
				positions[i].y = platform.myHeight + 75f;
			}
			else if (pattern == FruitPattern.HorizontalAir) {
				positions[i].y = platform.myHeight + 275f;
			}
			else if (pattern == FruitPattern.DiagonalUp) {
				// Diagonals rise or fall 45 units per apple, starting 60 above the platform top.
				positions[i].y = platform.myHeight + 60 + (spacing*0.5f)*i;
			}
			else if (pattern == FruitPattern.DiagonalDown) {
				positions[i].y = platform.myHeight + 60 + (spacing*0.5f)*(numObjects-1 - i);
			}
			else if (pattern == FruitPattern.DiagonalBigSlideDown) {
				positions[i].y = platform.myHeight + 450 + (spacing*0.5f)*(numObjects-1 - i);
			}
			else if (pattern == FruitPattern.VerticalStack) {
				// Every apple in the stack shares the first apple's x at the middle of its part,
				// and each sits 119.7 higher than the last.
				positions[i].x = (i == 0 ? GetPositionOnPlatformPart( platform, platformPart, false ) : positions[0].x);
				positions[i].y = platform.myHeight + 60 + (spacing*1.33f)*i;
			}
			else if (pattern == FruitPattern.CurveOff) {
				// CurveOff starts one spacing before the right edge and steps 162 right. With 6
				// apples, y falls from 420 to 110 above the top, since 10 * (36 - i * i) drops
				// faster as i grows.
				positions[i].x = platform.myWidth - spacing + (i * spacing * 1.8f);
			    positions[i].y = platform.myHeight + 60 + (Mathf.Pow(numObjects, 2)*10 - Mathf.Pow(i, 2)*10);
			}
		}
		
		//If we are doing anything fancy, we need to change the first element's x and y
		if (pattern == FruitPattern.Diamond) {
			//New first position based on platformPart
			positions[0].x = GetPositionOnPlatformPart( platform, platformPart, false );
			// The diamond puts apples at the top and bottom of the middle x, 200 apart, and one
			// each side 100 out at mid height.
			positions[0].y = platform.myHeight + 275f;
			
			positions[1].x = positions[0].x;
			positions[1].y = platform.myHeight + 75f;
			
			positions[2].x = positions[0].x - 100f;
			positions[2].y = platform.myHeight + 175f;
			
			positions[3].x = positions[0].x + 100f;
			positions[3].y = positions[2].y;
		}
		else if (pattern == FruitPattern.Triangle) {
			//New first position based on platformPart
			positions[0].x = GetPositionOnPlatformPart( platform, platformPart, false );
			// The triangle's tip is 200 above the top and its base corners are 80 to each side at
			// 100.
			positions[0].y = platform.myHeight + 200f;
			
			positions[1].x = positions[0].x - 80f;
			positions[1].y = platform.myHeight + 100f;
			
			positions[2].x = positions[0].x + 80f;
			positions[2].y = positions[1].y;
		}
		
		return positions;
	}
	
	private void GenerateEnemyOnPlatform (Platform platform, int platformPart, int enemyIndex) {
	    // Below distance 2500, a ground enemy is skipped right after a floater that got one, so
	    // the player gets a breather.
	    if (lastFloaterHasMinion && platform.myType == PlatformType.Normal && GameManager.Instance.distance < 2500) {		//We allow overlap beyond short distance, to make lack of breather on floating islands more lenient.
			return;
		}
		
		if (platform.myType == PlatformType.Floating)  lastFloaterHasMinion = true;
		
		if (enemyIndex < 0) {
			enemyIndex = GetRandomEnemyIndex();
		}
		// GetRandomEnemyIndex can also return a negative value, in which case nothing is placed.
		if (enemyIndex < 0) {		//Possible if some tickers are all at zero and Lake gen or whatever.
			return;
		}
		
		LevelEnemy enemy = DataModule.currentLevel.GetMinionForIndex(enemyIndex);
		GameObject minion = Instantiate(enemy.prefab) as GameObject;
		minion.transform.parent = platform.objectHolder;

		float x = GetPositionOnPlatformPart( platform, platformPart, true );
			
		float y = enemy.yOffset;
		// Each enemy type sets its own height above the platform top.
		minion.transform.localPosition = new Vector3(x, platform.myHeight + y, 0);
	}
	
	private int GetRandomEnemyIndex () {
		if (GameBalancing.chooseEnemy) {
			return 1;
		}
		
		
	    // Rolls 0 to 11 and lets the level map that roll to one of its minion types.
	    int order = UnityEngine.Random.Range(0, 12);
	    
		return DataModule.currentLevel.GetMinionIndexForChance(order);
	}
	
	private bool GeneratePowerUpOnPlatform (PowerUp powerUp, Platform platform, bool force, int platformPart) {
		float powerUpDist = Mathf.Abs(platform.transform.position.x - lastPowerUpDistance);
		
		// Power-ups need nine camera widths since the last one, unless forced or chooseObject is
		// set. A skipped power-up leaves the part empty.
		if ( ! GameBalancing.chooseObject  &&  ! force  &&  powerUpDist < UtilityFunctions.GetCamWorldWidth() * 9f ) {
			return false;		//Space out power ups
		}
		
		GameObject instance;
		if (powerUp == PowerUp.Bubble)  instance = Instantiate(bubblePickupPrefab) as GameObject;
		else if (powerUp == PowerUp.Magnet)  instance = Instantiate(magnetPickupPrefab) as GameObject;
		else if (powerUp == PowerUp.Multiplier)  instance = Instantiate(multiplierPickupPrefab) as GameObject;
		else if (powerUp == PowerUp.MegaDate)  instance = Instantiate(megaDatePickupPrefab) as GameObject;
		else  return false;

		instance.transform.parent = platform.objectHolder;

		float x = GetPositionOnPlatformPart( platform, platformPart, false );

		instance.transform.localPosition = new Vector3(x, platform.myHeight + 70f, 0);
		
		if (powerUp == PowerUp.MegaDate) {
			// Mega dates sit 85 above the platform top instead of 70.
			instance.transform.localPosition += (Vector3.up * 15f);
		}
		
		
		lastPowerUpDistance = platform.transform.position.x;
		
		return true;
	}
	
	public void GetNextDateThreshold () {
		currentDateThreshold *= DateThresholdMultiplier;
		// A new threshold is 1.5 times the old plus up to ±250, e.g. 2000 gives 2750 to 3250.
		currentDateThreshold += UnityEngine.Random.Range(-DateThresholdRandomOffset, DateThresholdRandomOffset);
		
		lastDateDistance = GameManager.Instance.distance;
	}
	
	public void RemoveOffScreenItemsWithTag (string aTag) {
		GameObject[] items = GameObject.FindGameObjectsWithTag(aTag);
		float halfCamWidth = UtilityFunctions.GetCamWorldWidth() * 0.5f;
		
		foreach (GameObject item in items) {
			// Deactivates tagged items lying more than half a camera width to the right of the
			// camera's x.
			if (Camera.main.transform.position.x < item.transform.position.x - halfCamWidth) {
				item.gameObject.SetActive(false);
			}
		}
	}
	
	public void SmackDown () {
		float halfCamWidth = UtilityFunctions.GetCamWorldWidth() * 0.5f;
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("Enemy");
		
		foreach (GameObject item in items) {
			// Kills enemies left of the point half a camera width right of the camera, which
			// includes those already passed.
			if (Camera.main.transform.position.x > item.transform.position.x - halfCamWidth) {
				Enemy enemy = item.GetComponent<Enemy>();
				if (enemy != null) {
					enemy.GetKilled(false);
				}
			}
		}
	}
	
	public void StopEnemyAnimations () {
		GameObject[] items = GameObject.FindGameObjectsWithTag("Enemy");
		
		foreach (GameObject item in items) {
			Enemy enemy = item.GetComponent<Enemy>();
			if (enemy != null) {
				enemy.Stop();
			}
		}
	}
	
	public void MagnetStarted (bool started) {
		// Only apples found among this object's children are affected.
		ApplePickup[] apples = GetComponentsInChildren<ApplePickup>();
		
		foreach (ApplePickup apple in apples) {
		  if (started) {
		    apple.Magnetise();
		  }
		  else {
		    apple.MagnetStopped();
		  }
		}
	}
	
	//Returns true if a marker was used
	private bool CheckForMarkers (Platform platform) {
		// Floaters never carry the marker, so the marker always rests on ground.
		if (platform.myType == PlatformType.Floating)  return false;
		
		// Uses the platform's local x, because the marker is placed with localPosition too.
		float localStart = platform.transform.localPosition.x;
		float width = platform.myWidth;
		
		float markerY = platform.transform.position.y + platform.myHeight;
		
		return TryAndPlaceMarkerOverPoints(localStart, width, markerY);
	}
	
	private bool TryAndPlaceMarkerOverPoints (float start, float width, float y) {
		if ( DataModule.Instance(false).GetCurrentHighDistance() > 0 ) {
		    // --- High Distance ---
			float highDistance = DataModule.Instance(false).GetCurrentHighDistance() - GameManager.Instance.continueDistance + GameManager.Instance.tutorialDistance;
		    float markerDistance = highDistance / GameBalancing.gameWorldToDistanceFactor;
			
			float end = start + width;
			
			// Together these shift the marker back by a quarter camera width.
			markerDistance -= UtilityFunctions.GetCamWorldWidth()*0.5f;
			markerDistance += UtilityFunctions.GetCamWorldWidth()*0.25f;
			
			if ( markerDistance > start && markerDistance < end ) {
				highDistanceMarker.gameObject.SetActive(true);
				
				tk2dSprite s = highDistanceMarker.GetComponent<tk2dSprite>();
				float spriteWidth = s.GetBounds().size.x;
				
				//Keep it in bounds
				if (markerDistance > end - spriteWidth) {
					markerDistance = end - spriteWidth;
				}
				
				highDistanceMarker.transform.localPosition = new Vector3(markerDistance, y, 0);
				
				return true;
			}
		}
		
		return false;
	}
	
	private int GetBlocksWidthForScreenWidths (float screenWidths) {
		float baseWidth = 1066f;
		float width = baseWidth*screenWidths;
		
		// Rounds to whole blocks, e.g. 1.5 screens = 1599 gives 8 blocks = 1600.
		return Mathf.RoundToInt(width / blockSize) * blockSize;
	}

	private float GetPositionOnPlatformPart ( Platform platform, int part, bool rand ) {
	    // Fixed picks return the centre of the part: 25%, 75% or 50% of the width. Random picks
	    // land within 5% of that point, or anywhere 30 units in from the edges for the whole
	    // platform.
	    if (part == 1) {
	    	if ( ! rand) {
				return platform.myWidth*0.25f;
			  }
				return UnityEngine.Random.Range(platform.myWidth*0.2f, platform.myWidth*0.3f);
		}
		if (part == 2) {
	    	if ( ! rand ) {
				return platform.myWidth*0.75f;
			  }
				return UnityEngine.Random.Range(platform.myWidth*0.7f, platform.myWidth*0.8f);
		}
		if ( ! rand) {
			return platform.myWidth*0.5f;
		}
		
		return UnityEngine.Random.Range(30f, platform.myWidth - 30f);
	}
}
