/*
 * Drives a Unity game scene from one MonoBehaviour: an integer gameState picks, in Update, which
 * per-frame work runs, and the coroutine setState moves between states by name while placing the
 * camera and resetting helpers such as the battle list, level timer, tongue, stats, objectives and
 * achievement managers. During play, touch input passes through a three-step touch state machine
 * into tongue vertices, while the level timer's remaining seconds raise difficulty and, once time
 * runs out, drive an end-game flush before the game over sequence. Menu buttons call public
 * handlers that animate panels with iTween or UIPanel calls and use DisableUI to block input
 * briefly. Catch-effect pools built in Start are reused by FireExplosion, and PlayerPrefs keeps
 * sound, music, tutorial and rating-prompt settings between runs.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;

[Serializable]
public class GameControl : MonoBehaviour {
	public AIDirector ai;
	public bool processMouse = true;
	public AudioSource ambience;
	
	/// <summary>
	/// Games that must be played before the rating prompt appears; GetPlayedCountPromptAmount falls
	/// back to it when no prompt amount is saved, and each remind-me choice adds it again.
	/// </summary>
	public int playedGamesBeforeRateMe = 9;
	
	// <summary>
	// Cakes
	
	public bool cakeMode;
	/// <summary>
	/// Seconds since the last cake batch in ProcessCakes; reset to 0 at each launch.
	/// </summary>
	public float cakeLaunchTimer;
	public float cakeLaunchInterval = 2.0f;
	/// <summary>
	/// Bounds for the integer Random.Range, whose upper bound is exclusive, so a batch has 3, 4 or
	/// 5 cakes with these defaults.
	/// </summary>
	public int minCakes = 3;
	public int maxCakes = 6;
	
	public GameObject[] cakes;
	
	// </summary>
	
	public Touch touch;
	public Vector3 touchPos;
	
	// <summary>
	// Frog One
	// </summary>
	public bool CanMoveFrogOneTongue;
	/// <summary>
	/// Seconds the current drag has lasted; ProcessTouch and ProcessMouse retract the tongue once
	/// it passes FrogOneMaxMovetime.
	/// </summary>
	public float FrogOneMoveTimer;
	public float FrogOneMaxMovetime = 0.5f;
	public bool CanStartShooting = true;
	
	public FrogControl frogControl;
	
	
	// <summary>
	// Battle List
	// </summary>
	public float maxRandomSpawnRate = 0.01f;
	
	
	public TongueControl tongueControl;
	public bool StartRemovingVertices;
	public float vertRemoveTimeStart = 0.2f;
	public float vertRemoveTimeMod = 0.95f;
	public float vertRemoveTimer;
	public float vertRemoveTime;
	
	
	public bool IsFrogMouthClosed;
	
	/// <summary>
	/// Current screen as a number: getState turns it into a name and setState sets it from one.
	/// Update switches on it each frame; 17 is the intro fade set at the end of Start, 3 is play,
	/// 13 is paused and 16 is the quit prompt, which several buttons check so they ignore presses.
	/// </summary>
	public int gameState;
	
	// <summary>
	//  Position of the Main Menu
	// </summary>
	public Vector3 cameraPosMainMenu;

	
	public Vector3 cameraPosHighScores;
	public Vector3 camGamePosition;
	public Vector3 cameraPosGameOver;
	public Vector3 cameraPosSocialMenu;
	public Vector3 cameraPosExtrasMenu;
	public Vector3 cameraPosStatsMenu;
	public Vector3 cameraPosHelpMenu;
	
	//Name Entry
	public GameObject nameEntry;
			
	public float yVelocity = 0.0F;
	public float smoothTime = 1.0F;
	
	public bool bCanDragWithMouse = false;
	
	/// <summary>
	/// Drag step used by ProcessTouch: 0 waits for a finger, 1 waits for that touch to begin on
	/// layer 8, 2 is an active drag; RetractTongue returns it to 0.
	/// </summary>
	public int touchState = 0;
	/// <summary>
	/// While true, ProcessTouch and ProcessMouse only advance frozenTimer and ignore input until
	/// frozenDuration seconds of scaled time have passed.
	/// </summary>
	public bool bIsFrozen;
	public float frozenTimer;
	public float frozenDuration = 2.0F;
	
	public float freezeDamage = 10.0F;
	
	public leveldata levelData;
	
	public bool tongueDisabled;
	
	public float tongueEnergy = 100.0f;
	public float tongueRechargeRate =  10.0f;
	public float tongueEnergyLoss = 10.0f;
	public float minTongueFunctionalEnergy = 10.0f;
	
	public Texture aTexture;
	
	public LevelEditor levelEditor;
	public GameObject levelEditButton;
	public GameSaveLoad gameSaveLoad;
	public GUIStyle gui;
	public Font fontSmall;
	public Font fontBig;
	
	public TextAsset levelFile;
	
	public bool allowDrag;
	
	public bool randomFormations = false;
	public GUITimeControl levelTimer;
	
	/// <summary>
	/// Bonus level count; passed to InitBonusLevel and then incremented, and
	/// PointsForNextBonusLevel grows with it. startGame resets it to 0.
	/// </summary>
	public int currentDifficulty;
	public int pointsRequiredForNextBonusLevel;
	public int pointsRequiredPerBonusLevel = 10000;
	public bool doBonusLevel;
	public bool waitForNoFliesOnScreen;
	public bool hasBonusTongueBeenDragged;
	public GameObject bonusLevelManager;
	public GUIScoreControl bonusPointsRequired;
	
	/// <summary>
	/// Set once a bonus level has ended; ProcessBonusLevel then counts resumeTimer up to
	/// resumeDuration before restarting the level timer.
	/// </summary>
	public bool doResumeLevel;
	public float resumeTimer;
	public float resumeDuration = 3.0f;
	public GUITimeControl resumeTimerDisplay;
	
	public GUIScoreControl bonusLevelStartText;
	/// <summary>
	/// True while the bonus level start countdown shows; ProcessBonusLevel clears it when that
	/// countdown ends and sets it again after the resume countdown, ready for the next bonus level.
	/// </summary>
	public bool doStartBonusLevel = true;
	
	public GameObject coin;
	public GameObject backgroundCurtain;
	
	public FrogAnimation frogAnim;
	
	public SpeedClock speedClock;
	
	public FreezeImage freezeImage;
	
	// <summary>
	// Shop
	// </summary>
	public TItem[] shopItems;
	public EBetType currentBetType;
	public int betAmount;
	public int winnings;
	public int scoreGoal;
	public int timeGoal;
	public int comboGoal;
	public int numBugsGoal;

	// <summary>
	// Player Ranking
	// </summary>
	public ProfileManager pm;
	
	//Awards
	public bool awardedPayout;
	
	//statistics
	public float timePlayed;
	
	// <summary>
	// Bet Winnings
	// </summary>
	public float guiButtonHeight = 60.0f;
	
	
	// <summary>
	// Spider / Bonus Bug / Fireflies
	
	public GameObject spider;
	public GameObject bonusBug;
	/// <summary>
	/// Cleared by startGame and again after a bonus level resumes.
	/// </summary>
	public bool bonusBugCreated;
	
	public int numFireFlies = 5;
	public GameObject purpleFireFly;
	public GameObject greenFireFly;
	
	public GameObject bugExplode;
	public GameObject bugExplode2;
	
	public GameObject bugCatchParticles;
	
	public Texture playButtonTexture;
	public Texture progressBarTexture;
	public Texture progressBarSlider;
	public Texture bettingOption;
	
	// GUI Styles
	public GUIStyle guiSlider;			
	public GUIStyle guiThumb;				
	public GUIStyle guiOptions;
	
	// Sounds	
	public AudioSource titleMusic;	
	
	public Texture progressBar;
	
	// Effects
	public bool doFreezeEffect;
	/// <summary>
	/// Seconds, counted with scaled Time.deltaTime, that the slowed phase of the freeze effect
	/// lasts before the time scale ramps back up.
	/// </summary>
	public float freezeDuration = 2.0f;
	public float freezeTimer;
	/// <summary>
	/// Lowest time scale the freeze effect slows to; DoFreezeEffect sets it to 0.7 and
	/// UpdateTimeScale replaces it with half the requested scale during the slowed phase.
	/// </summary>
	public float freezeSpeed = 0.2f;
	/// <summary>
	/// The startgame branch draws spawnSpiderInterval between this value minus 1 and plus 2, so 10
	/// to 13 seconds with the default 11.
	/// </summary>
	public float initialSpawnSpiderInterval = 11.00f;
	public float spawnSpiderIntervalDecreaseRate = 1.00f;
	public float minSpawnSpiderInterval = 5.00f;
	/// <summary>
	/// Seconds that must pass between combo spiders; shrinks after each spawn down to
	/// minSpawnSpiderInterval.
	/// </summary>
	public float spawnSpiderInterval = 5.00f;
	public float spawnSpiderTimer;
	/// <summary>
	/// Probability per frame, rolled with Random.value once the interval has passed, so at 0.01 and
	/// 60 frames per second a spawn comes on average about 1.7 seconds after the interval.
	/// </summary>
	public float spawnSpiderChance = 0.01f;
	public Vector3 prevMousePos = Vector3.zero;
	public Vector3 currMousePos = Vector3.zero;
	/// <summary>
	/// Cap on combo spiders per game; currentComboSpiders is reset to 0 in the startgame branch of
	/// setState.
	/// </summary>
	public int maxComboSpiders = 6;
	private int currentComboSpiders;
	public GameObject freezeMessage;
	
	/// <summary>
	/// Touch points at or below this world y add no tongue vertices, though the drag continues and
	/// its timer still runs.
	/// </summary>
	public float minTongueDrawHeight = -15.0f;
	
	/// <summary>
	/// Time scale to return to when the freeze effect ends; set by DoFreezeEffect and
	/// UpdateTimeScale.
	/// </summary>
	public float currentTimeScale;
	public float targetTimeScale;
	
	public AudioSource whipLoopSound;
	public AudioSource whipEndSoundOne;
	public AudioSource whipEndSoundTwo;
	public bool isPlayingWhipLoop;
	public bool doWhipLoopFade;
	
	/// <summary>
	/// Time scale saved by PauseGame before it sets 0, restored by WaitForResume.
	/// </summary>
	public float oldTimeScale = 1.0f;

	public float happyEndingTimer;
	public float happyEndingDuration = 3.0f;
	public bool doHappyEnding;
	
	public StatsManager sm;
	public AchievementManager am;
	public ObjectivesManager om;
	public GCManager gc;
	
	public bool doMiniLevel;
	
	// bug catch effects
	public GameObject pinkBugCatchFX;
	public GameObject greenBugCatchFX;
	public GameObject redBugCatchFX;
	public GameObject fastBugCatchFX;
	public GameObject strongBugCatchFX;
	public GameObject timeBugCatchFX;
	public GameObject freezeClockCatchFX;
	
	/// <summary>
	/// Pool size passed to PopulateFXArray for the Pink, Green, Red, Fast and Strong effects.
	/// </summary>
	public int fxArraySize = 10;
	
	public UnityScript.Lang.Array pinkCatchEffects;
	public UnityScript.Lang.Array greenCatchEffects;
	public UnityScript.Lang.Array redCatchEffects;
	public UnityScript.Lang.Array fastCatchEffects;
	public UnityScript.Lang.Array strongCatchEffects;
	public UnityScript.Lang.Array freezeCatchEffects;
	public UnityScript.Lang.Array timeCatchEffects;
	
	public GameObject[] SFXPrefabs;
	
	/// <summary>
	/// Number of diamond flash objects Start creates when diamondArray is empty; cast to int there,
	/// so a fractional value is truncated.
	/// </summary>
	public float diamondPoolSize = 15.0f;
	
	public GameObject diamondEffect;
	/// <summary>
	/// Diamond flash pool; FireExplosion treats an object whose renderer is disabled as free.
	/// </summary>
	public GameObject[] diamondArray;
	/// <summary>
	/// Effect pools indexed by the integer value of SFX; Start allocates SFX.MAX_SFX slots before
	/// filling them.
	/// </summary>
	public FXPool[] SFXArray;
	
	public WhiteFlash flash;

	public GameObject leftCurtain;
	public GameObject rightCurtain;
	
	public Vector3 leftCurtainsOpenPos;
	public Vector3 leftCurtainsClosePos;
	public Vector3 rightCurtainsOpenPos;
	public Vector3 rightCurtainsClosePos;
	
	public GameObject logo;
	public GameObject playButton;
	public GameObject optionsBar;
	
	public Vector3 logoVisiblePos;
	public Vector3 logoHiddenPos;
	public Vector3 playButtonVisiblePos;
	public Vector3 playButtonHiddenPos;
	
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public GameObject musicOnButton;	
	public GameObject musicOffButton;
	
	public GameObject mainMenuButton;
	
	public GameObject gameOverMenu;	
	
	public Vector3 gameOverMenuPos = new Vector3 (0, 0, 2);
	public Vector3 gameOverMenuHiddenPos = new Vector3 (0, 58, 2);
	
	public GameObject clock;
	public Vector3 clockHiddenPos;
	public Vector3 clockVisiblePos;
	
	public GuiNewScore thisGameScore;
	public HighScoreDisplay bestGameScore;
	
	public bool objectivesVisibleOnMainMenu;
	public GameObject objectives;
	public Vector3 objectivesMainMenuPosVisible;
	public Vector3 objectivesMainMenuPosHidden;
	public Vector3 objectivesEndGamePosVisible;
	public Vector3 objectivesEndGamePosHidden;
	public Vector3 objectivesPauseMenuPosVisible;
	
	public GameObject pauseButton;
	public Vector3 pauseButtonHiddenPos;
	public Vector3 pauseButtonVisiblePos;
	
	public GameObject resumeButton;
	public GameObject pauseMenu;
	public Vector3 pauseMenuHiddenPos;
	public Vector3 pauseMenuVisiblePos;
	public FrogBlack frogBlack;
	
	public float minEndWhipPitch = 0.9f;
	public float maxEndWhipPitch = 1.1f;
	
	
	public AudioManager audioMan;
	
	public bool playTutorial;
	
	//same fly insanity
	public int levelOneSameFlyChance = 15;
	public int levelTwoSameFlyChance = 30;
	public int levelThreeSameFlyChance = 40;
	public int levelFourSameFlyChance = 50;
	
	public ParticleEmitter fingerTrail;
	/// <summary>
	/// Set true for each game in setState; CheckOrientation clears it after any sample below the
	/// tilt threshold, and the game over branch awards PlayGameUpsideDown only if it stayed true
	/// the whole game.
	/// </summary>
	public bool didPlayGameUpsideDown = true;
	public float checkOrientationTimer;
	public float checkOrientationInterval = 1.0f;
	
	public bool doConfirmReset;
	
	public bool pauseOnResume;
	
	public GameObject openOptionsBarButtonLeft;
	
	public Vector3 initialTouchPos;
	/// <summary>
	/// World-space distance a drag must move from initialTouchPos before any tongue vertex is
	/// added.
	/// </summary>
	public float moveThreshold = 1.0f;
	public bool passedThreshold = false;
	
	/// <summary>
	/// Finger speed in screen pixels per second above which the tongue-out sound is requested.
	/// </summary>
	public float tongueSoundSpeedThreshold = 1.0f;
	public AudioSource tongueSound;
	
	//Credits
	public Vector3 creditsVisiblePos;
	public Vector3 creditsHiddenPos;
	public GameObject credits;
	
	//New Best
	public NewBest newBestText;
	/// <summary>
	/// Set by SetNewHighScore and consumed by CheckForNewBest once the game over menu has arrived.
	/// </summary>
	public bool newBest;
	public int oldHighScore;
	
	public GameObject tutorialButton;
	public GameObject creditsButton;
	
	public GameObject gapFillerOne;
	public GameObject gapFillerTwo;
	
	public bool enableFingerTrail;
	public bool disableExplosions;
	public bool disableDiamondFlash;
	
	public GameObject objectivesBackButton;
	
	//Android Quit Screen
	public AndroidShareDialog android;
	public GameObject quitButton;
	public Vector3 quitButtonVisiblePos;
	public Vector3 quitButtonHiddenPos;
	/// <summary>
	/// True while the quit prompt is shown; ConfirmQuit and CancelQuit do nothing without it.
	/// </summary>
	public bool quitButtonActive = false;
	/// <summary>
	/// While true, Update counts disableUITimer and unblocks UIManager input once it exceeds
	/// disableUIDuration.
	/// </summary>
	public bool disableUI;
	public float disableUITimer;
	public float disableUIDuration;
	
	/// <summary>
	/// Counted by IncrementBugsMissed and checked against 20, 30, 40 and 50 in the game over
	/// branch.
	/// </summary>
	public int numBugsMissed = 0;

	/***
		Enter Play Store URL Here
	***/
	public string appStoreURL = "http://play.google.com/store/apps/details?id=YOUR_APP_ID";
	/// <summary>
	/// Passed to RateMe.askToRate in RateMeCheck.
	/// </summary>
	[NonSerialized] public static string APP_ID = "YOUR_APP_ID";
	public Vector3 accel = Vector3.zero;
	
	/// <summary>
	/// Cleared in the game over branch and set again by ShowGameOverMenu, so Escape on the winnings
	/// screen is ignored until the menu has slid in.
	/// </summary>
	public bool backButtonEnabled = true;
	
	//New Main Menu
	public Animation curtains;
	public exSprite introScreen;
	public exSprite introScreenBG;
	/// <summary>
	/// Alpha lost per second during the intro, so each of the two images takes about three seconds
	/// to fade from fully opaque.
	/// </summary>
	public float introFadeSpeed = 0.33f;
	
	//Spotlight
	public UIPanel spotLight;
	public UIPanel backBoard;
	public UIPanel frogText;
	public UIPanel misterText;
	public UIPanel frog;

	public UIPanel flowers;
	public UIPanel flowerOne;
	public UIPanel flowerTwo;
	public UIPanel flowerThree;
	public UIPanel flowerFour;
	public UIPanel playButtonNew;
	public UIPanel objectivesButton;
	public UIPanel leaderboardButton;
	public UIPanel tutorialButtonNew;
	public UIPanel creditsButtonNew;
	public UIPanel soundOptions;
	public UIPanel moreGames;
	public UIPanel bigCircle;
	public UIPanel optionsMenu;
	
	/// <summary>
	/// Toggle state that ShowOptions flips on each call.
	/// </summary>
	public bool showOptions = false;
	public UIPanel optionsButton;
	public UIPanel musicOptions;
	public UIPanel graphicsOptions;
	public MenuManager mm;
	public float titleLerp;
	
	public CreditsScroller creditsScroll;
	public MrFrogAdMob adBanner;
	
	/// <summary>
	/// Runs before Start, so the level text is written to save slot 0 before Start loads slot 0; on
	/// iPhone and Android processMouse is turned off.
	/// </summary>
	public virtual void Awake() {
		ExportLevelFile();
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			processMouse = false;
    }

	/// <summary>
	/// Writes the raw text of the levelFile asset into slot 0 through gameSaveLoad; levelFile must
	/// be assigned.
	/// </summary>
	public virtual void ExportLevelFile () {	
		gameSaveLoad.SaveString (levelFile.text, 0);
	}
	
	// <summary>
	// Populates a FXPool's Array
	// </summary>
	// <param name="">
	// SFX name
	// <param name="">
	// Array size
	public virtual void PopulateFXArray( SFX _sfxType, int _count ) {
		
		// SFXArray must already have a slot for this SFX, which Start allocates just before its
		// calls; the prefab comes from SFXPrefabs at the same index.
		SFXArray[(int)_sfxType] = new FXPool();
		
		SFXArray[(int)_sfxType].fxArray = new GameObject[_count];
		
		for( int i = 0; i < _count; i++ ) {
			
			// Each instance is created at a fixed far position and stays in the scene;
			// FireExplosion later calls Explode on an idle one with the catch position.
			GameObject sfx = (GameObject)Instantiate( SFXPrefabs[(int)_sfxType], new Vector3( -50, -50, 0), Quaternion.identity );
			
			SFXArray[(int)_sfxType].fxArray[i] = sfx;
			
		}
		
	}

	// Use this for initialization
	public virtual void  Start () {
		// Subscribes the rating prompt callbacks first; the rest of Start sets up buttons, pools,
		// saved audio settings, manager lookups and screen settings, and ends by entering the
		// intro state.
		SetupRateMe();
		// These buttons go to layer 9; the sphere cast in ProcessTouch only hits layer 8.
		soundOnButton.layer = 9;
		soundOffButton.layer = 9;
		musicOnButton.layer = 9;
		musicOffButton.layer = 9;
		GameObject.Find("ShowOptionsButton").layer = 9;
		
		// Builds the diamond pool only when none was assigned, so a pool set up in the scene is
		// kept.
		if( diamondArray == null || diamondArray.Length == 0 ) {
			diamondArray = new GameObject[(int)diamondPoolSize];
			for( int i = 0; i < diamondPoolSize; i++ ) {
				GameObject go = (GameObject)Instantiate( diamondEffect, new Vector3( -50, -50, -50 ), Quaternion.identity );
				diamondArray[i] = go;
			}
		}
		
		fingerTrail.emit = false;
		// Parks the game over menu at y 58, the height of gameOverMenuHiddenPos, until
		// ShowGameOverMenu moves it in.
		var pos = gameOverMenu.transform.position;
		pos.y = 58.0f;
		gameOverMenu.transform.position = pos;
		
		pos = flash.gameObject.transform.position;
		pos.x = 0;
		flash.gameObject.transform.position = pos;
		mainMenuButton.active = false;
		
		freezeImage.HideFreeze();
		
		// A default of 1 means sound and music are on when no preference is saved; the Turn
		// methods rewrite the preference and return early only in the quit prompt state.
		if(PlayerPrefs.GetInt("sound_on", 1) == 1)
			TurnOnSound();
		else
			TurnOffSound();
		
		if(PlayerPrefs.GetInt("music_on", 1) == 1)
			TurnOnMusic();
		else
			TurnOffMusic();
		
		// One pool slot per SFX kind; Freeze gets one effect and Bad gets two, so overlapping
		// catches of those kinds reuse or skip effects.
		SFXArray = new FXPool[(int)SFX.MAX_SFX];
		
		PopulateFXArray( SFX.Pink, fxArraySize );
		PopulateFXArray( SFX.Green, fxArraySize );
		PopulateFXArray( SFX.Red, fxArraySize );
		PopulateFXArray( SFX.Fast, fxArraySize );
		PopulateFXArray( SFX.Strong, fxArraySize );
		PopulateFXArray( SFX.Freeze, 1);
		PopulateFXArray( SFX.Bad, 2);
		
		// GameObject.Find returns null when a named object is missing and GetComponent on it then
		// throws, so these four scene objects must exist.
		pm = GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager;
		sm = GameObject.Find("_StatsManager").GetComponent(typeof(StatsManager)) as StatsManager;
		am = GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManager)) as AchievementManager;
		om = GameObject.Find("_ObjectivesManager").GetComponent(typeof(ObjectivesManager)) as ObjectivesManager;
		
		// Turns off every automatic rotation for the screen and the on-screen keyboard, leaving
		// the orientation fixed.
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		
		Application.targetFrameRate = 60;
		
		levelEditor.gameObject.active = false;
		
		// Screens 480 pixels wide or less use the small font; ConvertRect uses the same 480
		// cut-off.
		if(Screen.width <= 480)
			gui.font = fontSmall;
		else
			gui.font = fontBig;
		
		// Loads slot 0, which Awake filled from levelFile, and hides the battle list paths.
		gameSaveLoad.LoadLevelData(0);
		levelEditor.battleList.ShowPaths(false);
		
		
		// Start ends in the intro state; Update then fades the intro images before showing the
		// main menu.
		gameState = 17;
	}
	
	/// <summary>
	/// ProcessInput skips ProcessTouch while the flag is true.
	/// </summary>
	public virtual void disableTongue(bool _disable) {
		tongueDisabled = _disable;
	}
	
	public virtual void EnableTutorial()
	{
		// PlayTutorial reads this key with a default of 1, so the tutorial plays until
		// DisableTutorial stores 0.
		PlayerPrefs.SetInt("Tutorial_Mode", 1);
	}
	
	public virtual void DisableTutorial()
	{
		PlayerPrefs.SetInt("Tutorial_Mode", 0);
	}

	//Toggle OptionsBar Open and Close
	public virtual void ShowOptions() {
		// Each call flips the three option panels between brought-in and dismissed.
		if(!showOptions)
	    {
			optionsButton.BringIn();
			musicOptions.BringIn();
			graphicsOptions.BringIn();
			showOptions = true;
		} else {
			optionsButton.Dismiss();
			musicOptions.Dismiss();
			graphicsOptions.Dismiss();
			showOptions = false;
		}
	}
	
	public virtual void HideOptions() {
	}
	
	public virtual void ShowJalsatoLeaderboards() {
		// Nothing happens when no object with this name exists; the message goes to the object
		// found by the second lookup.
		if(GameObject.Find("__JALSATO") != null)
			GameObject.Find("__JALSATO").SendMessage("ShowLeaderBoard");
	}
	
	public virtual void ShowAchievementsButtonPressed() {
		FlurryControl.LogEvent("MainMenu:AchievementsButtonPressed", false);
	}
	
	public virtual void ShowAchievements() {
		am.ShowAchievements();
	}
	
	public virtual void HideAchievements() {
		am.HideAchievements();
	}
	
	public virtual void HideClock() {
	}
	
	public virtual void ShowClock() {
	}
	
	public virtual void ResetAllGameData() {
		//Clear Local Storage
		PlayerPrefs.DeleteAll();
			
		//Load Stats
		sm.LoadStats();
		// The managers reload after DeleteAll has removed every PlayerPrefs key, including the
		// sound, music, tutorial and play-count keys this class reads elsewhere.
		om.LoadProgress();
		am.LoadProgress();
	}
	
	//Clicking Home in the EndGameMenu
	public virtual void MainMenuButtonPressed() {
		// Presses are ignored while newBestText is active; RetryButtonPressed has the same guard.
		if(newBestText.IsActive() == true)
			return;
		
		if (getState() != "mainmenu")
		{
			DisableUI(1.0f);
			FlurryControl.LogEvent("EndGameMenu:HomeButton", false);
			HideGameOverMenu();
			sm.HideStats();
			
			var  pos = newBestText.transform.position;
			pos.x = 60.0f;
			newBestText.transform.position = pos;
			
			// The menu panels return after a one-second delay, while setState switches to the main
			// menu at once because its mainmenu branch never yields.
			StartCoroutine(MoveMainMenuIntoPlace(1.0f));
			StartCoroutine(setState("mainmenu"));
			
		}
	}
	
	//Show/Hide Options Bar
	public virtual void OpenOptionsBar() {
		iTween.MoveTo(optionsBar, iTween.Hash("x", 17.96543f, "time", 0.75f, "easetype", iTween.EaseType.easeInSine));
		openOptionsBarButtonLeft.active = false;
	}
	
	public virtual void CloseOptionsBar() {
		iTween.MoveTo(optionsBar, iTween.Hash("x", 53.96543f, "time", 0.75f, "easetype", iTween.EaseType.easeInSine));
		openOptionsBarButtonLeft.active = true;
	}
	
	public virtual void TutorialButtonPressed() {
		// No effect while the quit prompt is showing.
		if (gameState == 16) return;
		DisableUI(1.0f);
		EnableTutorial();
		PlayButtonPressed();
	}
	
	public virtual void HideMainMenu()
	{
		OpenCurtains();
		
		//Move the buttons out
		HideMainMenuButtons();
		
	}
	
	/// <summary>
	/// Blocks UIManager input and starts a timer that Update advances; input returns once
	/// disableUITimer exceeds disableUIDuration, which is set here to 0.5 seconds. A call while
	/// already blocked restarts the timer.
	/// </summary>
	public virtual void DisableUI(float _time) {
		disableUI = true;
		disableUIDuration = 0.5f;
		disableUITimer = 0;
		((UIManager)GameObject.Find("UIManager").GetComponent(typeof(UIManager))).blockInput = true;
	}
	
	public virtual void ShowQuitButton() {
		quitButtonActive = true;
		iTween.MoveTo(quitButton, iTween.Hash("position", quitButtonVisiblePos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
	}
	public virtual void HideQuitButton() {
		quitButtonActive = false;
		iTween.MoveTo(quitButton, iTween.Hash("position", quitButtonHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
	}
	
	public virtual void ShowMainMenuLogo()
	{
		
		iTween.MoveTo(logo, iTween.Hash("position", logoVisiblePos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(playButton, iTween.Hash("position", playButtonVisiblePos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(optionsBar, iTween.Hash("y", -23.73131f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(objectivesBackButton, iTween.Hash("x", -31.10f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		
	}
	
	//Hide logo and button container from view
	public virtual void HideMainMenuLogo()
	{
		
		iTween.MoveTo(logo, iTween.Hash("position", logoHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(playButton, iTween.Hash("position", playButtonHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(optionsBar, iTween.Hash("y", -43.73131f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(objectivesBackButton, iTween.Hash("x", -16.20f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		
	}
	
	//Move the buttons out of view
	public virtual void HideMainMenuButtons()
	{
		
		spotLight.Dismiss();
		backBoard.Dismiss();
		frogText.Dismiss();
		misterText.Dismiss();
		frog.Dismiss();
		HideFlowers();
		mm.Hide("PlayButton");
		objectivesButton.Dismiss();
		tutorialButtonNew.Dismiss();
		creditsButtonNew.Dismiss();
		moreGames.Dismiss();
		bigCircle.Dismiss();
		optionsMenu.Dismiss();
	}
	
	
	public virtual IEnumerator MoveMainMenuIntoPlace(float _timeDelay)
	{
		//Wait a set amount of time
		yield return new WaitForSeconds(_timeDelay);
		
		spotLight.BringIn();
		backBoard.BringIn();
		frogText.BringIn();
		misterText.BringIn();
		frog.BringIn();
		ShowFlowers();
		mm.Show("PlayButton");
		objectivesButton.BringIn();
		tutorialButtonNew.BringIn();
		creditsButtonNew.BringIn();
		moreGames.BringIn();
		bigCircle.BringIn();
		optionsMenu.BringIn();
	}
	
	public virtual void ShowFlowers() {
		flowerOne.BringIn();
		flowerTwo.BringIn();
		flowerThree.BringIn();
		flowerFour.BringIn();
	}
	
	public virtual void HideFlowers() {
		flowerOne.Dismiss();
		flowerTwo.Dismiss();
		flowerThree.Dismiss();
		flowerFour.Dismiss();
	}
	
	//Closes the curtains
	public virtual void CloseCurtains()
	{
		
		curtains.Play("closecurtain");
		
	}
	
	//Open the Curtains
	public virtual void OpenCurtains()
	{
		
		curtains.Play("opencurtain");
		
	}
	
	public virtual void AttemptToPurchase(int _item)
	{
		if(pm.GetNumCoins() < shopItems[_item].itemPrice)
			return;
		
		pm.SubtractNumCoins(shopItems[_item].itemPrice);
		
		//Time
		if(_item == 0)
			levelTimer.AddPurchasedTime();
		
	}
	
	public virtual void ConfirmQuit() {
		if(quitButtonActive == true) {
			Application.Quit();
		}
	}
	
	public virtual void CancelQuit() {
		if(quitButtonActive == true) {
			HideQuitButton();
			gameState = 0;
		}
	}
	
	// Update is called once per frame
	public virtual void Update() {
		// Adds a fixed 0.033 seconds per frame while time is stopped, because Time.deltaTime is 0
		// at time scale 0 and the timer would never advance; the 0.5 second block then ends after
		// 16 frames.
		if(disableUI == true) {
			float time = 0;
			if(Time.timeScale == 0)
				time = 0.033f;
			else
				time = Time.deltaTime;
			
			disableUITimer += time;
			if(disableUITimer > disableUIDuration) {
				((UIManager)GameObject.Find("UIManager").GetComponent(typeof(UIManager))).blockInput = false;
				disableUI = false;
			}
		}
		
		// The finger trail only emits during play.
		if(gameState != 3)
			fingerTrail.emit = false;
		
		switch(gameState)
		{
			case 0: //Main Menu
				// Escape on the main menu opens the quit prompt; state 16 then waits for Escape
				// again or for ConfirmQuit or CancelQuit.
				if (Input.GetKeyDown(KeyCode.Escape) && !quitButtonActive)
				{
					ShowQuitButton();
					gameState = 16;
				}
				break;
			case 1: //High Scores
				break;
			case 2: //Start Game
				
				if(!IsFrogMouthClosed) 
					IsFrogMouthClosed = true;
					
				
				// Play starts once the frog's hat animation has finished; in the same frames the
				// level data is reloaded whenever the battle list has no blocks.
				if(frogAnim.TipHatFinished())
					startGame ();
					
				if(levelEditor.battleList.GetNumBlocks() == 0)
					LoadLevelData();
				
				break;
			case 3: //Play Game
				
				// Input is read before the time-scale check, so it runs even when Time.timeScale
				// is 0 in this state; the game logic below is skipped then.
				ProcessInput();
				
				if(Time.timeScale == 0) {
					
					break;
				}
				
				if(didPlayGameUpsideDown)
					CheckOrientation();
				
				//Freeze Effect
				if(doFreezeEffect == true)
					ProcessFreezeEffect();
				
				// In the tutorial the battle list's tutorial coroutine is started every frame
				// until it reports finished, and EndLevel then moves on to a normal game.
				if(playTutorial == true) {
					if(!levelEditor.battleList.IsTutorialFinished()) {
						levelEditor.battleList.StartCoroutine(levelEditor.battleList.ProcessTutorial());
					}
					else
					{
						EndLevel();
					}
					
				} else {
					
					//Flow Chart and Normal Arcade Mode
					ProcessGameFlow();
					ProcessComboSpiders();
					
					// While time remains, flies spawn through ProcessRandomAuto. After time is up,
					// the end-game spawner keeps running while flies remain; once none do,
					// doHappyEnding latches true, since the first test needs it false, and the
					// happy-ending routine runs until it reports finished, then EndLevel.
					if(!levelTimer.isTimeUp()) { 
						levelEditor.battleList.ProcessRandomAuto();
					} else {
						//Keep spawning flies at the end of the game
						if(levelEditor.battleList.NumAllFliesOnScreen() > 0 && !doHappyEnding) {
							levelEditor.battleList.ProcessEndGame();
							
						} else {
							doHappyEnding = true;
						}
						
						//Happy Ending will free any stuck flies in the formation messing up the end of game.
						if(doHappyEnding)
						{
							if(!levelEditor.battleList.IsHappyEndingFinished()) {
								levelEditor.battleList.ProcessHappyEnding();
							}
							else
							{
								EndLevel();
							}
						}
					}
				}
				
				break;
			case 4: //Game Over
				break;
			case 5: //Extras
				break;
			case 6: //Social Menu
				break;
			case 7: //Stats Menu
				break;
			case 8: //Help
				break;
			case 9: //Level Editor
				ProcessInput();
				break;
			case 10: //Make Bet
				break;
			case 11: //Show Winnings Menu
				if(backButtonEnabled && Input.GetKeyDown(KeyCode.Escape))
					MainMenuButtonPressed();
				break;
			case 12: //Shop (old)
				break;
			case 13: //Paused
				if( Input.GetKeyDown(KeyCode.Escape))
					ResumeGame();
				break;
			case 14:	//Credits Screen
				if( Input.GetKeyDown(KeyCode.Escape))
					CreditsBackButtonPressed();
				break;
			case 15: //Objectives
				if(Input.GetKeyDown(KeyCode.Escape)) {
					ObjectivesBackButtonPressed();
					gameState = 0;
				}
				break;
			case 16: //Quit Prompt
				if(Input.GetKeyDown(KeyCode.Escape) && quitButtonActive == true) {
					HideQuitButton();
					gameState = 0;
				}
				break;
			case 17://Intro Screen
				
				// Fades the front image first, then the background, each at introFadeSpeed alpha
				// per second; alpha may dip slightly below 0 on the last step, which still ends
				// that stage.
				if(introScreen.color.a > 0) {
					float value = introScreen.color.a - Time.deltaTime * introFadeSpeed;
					var c = introScreen.color;
					c.a = value;
					introScreen.color = c;
				} else if(introScreenBG.color.a > 0) {
					float value = introScreenBG.color.a - Time.deltaTime * introFadeSpeed;
					var c = introScreenBG.color;
					c.a = value;
					introScreenBG.color = c;
				} else {
					
					// Both images are destroyed and the mainmenu branch of setState runs to
					// completion inside StartCoroutine, so gameState is already 0 next frame and
					// this branch does not run again.
					Destroy(introScreen.gameObject);
					Destroy(introScreenBG.gameObject);
					StartCoroutine(MoveMainMenuIntoPlace(0));
					StartCoroutine(setState("mainmenu"));
				}
				
				break;
		}
	}
	
	/// <summary>
	/// Multiplying deltaTime by 1 / timeScale gives roughly real seconds, so samples come once per
	/// interval even while the freeze slows time; Update calls this only after its time-scale-0
	/// break, so the divisor is nonzero. Android tests the x axis and iPhone the y axis, and one
	/// sample under 0.6 clears the flag for the rest of the game; other platforms never clear it.
	/// </summary>
	public virtual void CheckOrientation() {
		checkOrientationTimer += Time.deltaTime * (1 / Time.timeScale);
		
		if(checkOrientationTimer > checkOrientationInterval) {
			checkOrientationTimer = 0;
			accel = Input.acceleration;
			if(Application.platform == RuntimePlatform.Android)
			{
				if(accel.x < 0.6f)
					didPlayGameUpsideDown = false;
			} 
			else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				if(accel.y < 0.6f)
					didPlayGameUpsideDown = false;
			}
		}
	}
	
	/// <summary>
	/// Every cakeLaunchInterval seconds spawns a batch of cakes picked at random from the cakes
	/// array, all at a fixed far position.
	/// </summary>
	public virtual void ProcessCakes () {
		
		cakeLaunchTimer += Time.deltaTime;
		
		if( cakeLaunchTimer > cakeLaunchInterval ) {
			
			cakeLaunchTimer = 0;
			
			int cakeAmount = UnityEngine.Random.Range( minCakes, maxCakes );
			
			for ( int i = 0; i < cakeAmount; i ++ ) {
				
				int index = UnityEngine.Random.Range( 0, cakes.Length );
				
				Instantiate( cakes[index], new Vector3( -50, -50, 0), Quaternion.identity );
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Raises difficulty as the level timer counts down: below 30, below 15 and below 5 seconds
	/// each set a higher same-fly chance and widen the path range. A band's increments run only
	/// while sameFlyChance differs from that band's value, and the bounds are strict, so exactly 15
	/// or 5 seconds left belongs to no band. From the start values 3 and 6, min and max paths reach
	/// 6 and 8 if each band adds once.
	/// </summary>
	public virtual void ProcessGameFlow() {
		if(levelTimer.levelTimer < 30.0f && levelTimer.levelTimer > 15.0f) { 
			
			if(levelEditor.battleList.sameFlyChance != levelTwoSameFlyChance) {
				levelEditor.battleList.SetSameFlyComboChance( levelTwoSameFlyChance );
				levelEditor.battleList.minPaths = levelEditor.battleList.minPaths + 1;
			}
			
		}
		
		if(levelTimer.levelTimer < 15.0f && levelTimer.levelTimer > 5.0f) { 
			
			if(levelEditor.battleList.sameFlyChance != levelThreeSameFlyChance) {
				levelEditor.battleList.SetSameFlyComboChance( levelThreeSameFlyChance );
				levelEditor.battleList.minPaths = levelEditor.battleList.minPaths + 1;
				levelEditor.battleList.maxPaths = levelEditor.battleList.maxPaths + 1;
			}
			
		}
		
		if(levelTimer.levelTimer < 5.0f) {
			
			if(levelEditor.battleList.sameFlyChance != levelFourSameFlyChance) {
				levelEditor.battleList.SetSameFlyComboChance( levelFourSameFlyChance );
				levelEditor.battleList.minPaths = levelEditor.battleList.minPaths + 1;
				levelEditor.battleList.maxPaths = levelEditor.battleList.maxPaths + 1;
			}
		}
	}
	
	/// <summary>
	/// Stops the speed clock and clears the happy-ending latch. A finished tutorial resets the
	/// level as the pause menu retry does, clears playTutorial and starts a normal game with the
	/// freeze effect cleared; otherwise the game over branch runs to its first wait and the
	/// winnings state is set right after, so gameState ends at 11 while the game over coroutine
	/// carries on.
	/// </summary>
	public virtual void EndLevel() {
		speedClock.targetSpeed = 0;
		tongueControl.speedLevel = 0;
		doHappyEnding = false;
		
		if(playTutorial) {
			PauseMenuRetryButtonPressed();
			playTutorial = false;
			StartCoroutine(setState("startgame"));
			levelEditor.battleList.TurnOffTutorialTitle();
			//stop the freeze effect
			doFreezeEffect = false;
			freezeImage.HideFreeze();
			HideFreezeMessage();
			audioMan.StopFreezeMusic();
		} else {
			
			
			StartCoroutine(setState("gameover"));
			StartCoroutine(setState("showwinnings"));
			
		}
	}
	
	/// <summary>
	/// Same reload Start performs; Update calls it while starting a game if the battle list has no
	/// blocks.
	/// </summary>
	public virtual void LoadLevelData() {
	
		gameSaveLoad.LoadLevelData(0);
		levelEditor.battleList.ShowPaths(false);
		
	}
	
	/// <summary>
	/// Lowers the whip loop by 1.5 volume per scaled second, so from full volume it stops after
	/// about 0.67 seconds, then clears doWhipLoopFade.
	/// </summary>
	public virtual void ProcessWhipFade() {
		whipLoopSound.volume -= (Time.deltaTime * 1.50f);
		
		if(whipLoopSound.volume <= 0)
		{
			whipLoopSound.Stop();
			doWhipLoopFade = false;
		}
	}
	
	/// <summary>
	///     Generic spider creation controls based on chance and limits
	/// </summary>
	///
	public virtual void ProcessComboSpiders()
	{
		// No more spiders once the per-game cap is reached or with 3 seconds or less on the level
		// timer.
		if(currentComboSpiders >= maxComboSpiders || levelTimer.levelTimer <= 3.0f)
			return;
		
		
		spawnSpiderTimer += Time.deltaTime;
		
		// Both the elapsed interval and a random roll must pass; each spawn resets the timer and
		// shortens the next interval, e.g. 12 seconds with a decrease of 0.75 gives 11.25 then
		// 10.5, never going below minSpawnSpiderInterval.
		if(spawnSpiderTimer > spawnSpiderInterval && UnityEngine.Random.value < spawnSpiderChance) {
			levelEditor.battleList.DoComboSpider();
			
			spawnSpiderTimer = 0;
			currentComboSpiders++;
			spawnSpiderInterval -= spawnSpiderIntervalDecreaseRate;
			if(spawnSpiderInterval < minSpawnSpiderInterval)
				spawnSpiderInterval = minSpawnSpiderInterval;
		}
		
	}
	
	/// <summary>
	/// Runs the freeze in two phases timed by freezeTimer in scaled seconds: first the time scale
	/// falls by half a unit per scaled second until it reaches freezeSpeed, then it rises at the
	/// same rate back to currentTimeScale, where the freeze visuals, message and music stop and the
	/// level timer restarts.
	/// </summary>
	public virtual void ProcessFreezeEffect() {
		freezeTimer += Time.deltaTime;
		
		if(freezeTimer < freezeDuration) {
			//Reduce time scale
			if(Time.timeScale > freezeSpeed) {
				Time.timeScale -= (Time.deltaTime*0.50f);
			} else {
				Time.timeScale = freezeSpeed;
			}
			//Slow down the music
			audioMan.SetInGamePitch(Time.timeScale);
		} else {
			//Time to switch back to old timescale
			if(Time.timeScale < currentTimeScale) {
				Time.timeScale += (Time.deltaTime*0.50f);
			} else {
				//Return to the normal game speed
				Time.timeScale = currentTimeScale;
				doFreezeEffect = false;
				freezeImage.HideFreeze();

				HideFreezeMessage();
				levelTimer.StartTimer();
				frogAnim.StopAllAnimations();
				audioMan.StopFreezeMusic();
			}
			
			// Music pitch follows the time scale but is held at 1 above that, so a game running
			// faster than 1 keeps normal-pitch music after the freeze.
			if(Time.timeScale <= 1.0f)
			{
				//Up the music
				audioMan.SetInGamePitch(Time.timeScale);
			} else {
				audioMan.SetInGamePitch(1);
			}
		}
	}
	
	/// <summary>
	/// Moving freezeTimer to the full duration makes the next ProcessFreezeEffect call start the
	/// ramp back up.
	/// </summary>
	public virtual void CancelFreezeEffect() {
		if(doFreezeEffect == true) {
			freezeTimer = freezeDuration;
		}
	}
	
	public virtual void SetMainMusicPitch(float _pitch) {
	}
	
	/// <summary>
	/// Records the current time scale as the value to return to, resets the phase timer and sets a
	/// floor of 0.7 before Update starts calling ProcessFreezeEffect; the level timer stays stopped
	/// until that method restores the time scale.
	/// </summary>
	public virtual void DoFreezeEffect() {
		doFreezeEffect = true;
		freezeImage.ShowFreeze();
		
		currentTimeScale = Time.timeScale;
		targetTimeScale = Time.timeScale * 0.5f;
		freezeSpeed = 0.7f;
		freezeTimer = 0;
		ShowFreezeMessage();
		//Stop the level timer
		levelTimer.StopTimer();
		
		//Start freeze song
		audioMan.PlayFreezeMusic();
		
	}
	
	/// <summary>
	/// During the slowed phase of a freeze the requested scale is halved and becomes the new floor,
	/// and in either freeze phase it is stored as the scale to return to: a request of 1.4 gives
	/// 0.7 now and a return to 1.4 when the freeze ends. Outside a freeze the scale applies as
	/// given.
	/// </summary>
	public virtual void UpdateTimeScale(float _scale) {
		if(!doFreezeEffect)
			Time.timeScale = _scale;
		else {
			if(freezeTimer < freezeDuration) {
				
				Time.timeScale = _scale * 0.50f;
				freezeSpeed = Time.timeScale;
				
			} 
			
			currentTimeScale = _scale;
		}
		SetMainMusicPitch(Time.timeScale);
	}
	
	/// <summary>
	/// Closes the curtains and slides the menu in over one second, waits that second in scaled
	/// time, then shows any pending new best and re-enables the back button.
	/// </summary>
	public virtual IEnumerator ShowGameOverMenu() {
		CloseCurtains();
		iTween.MoveTo(gameOverMenu, iTween.Hash("position", gameOverMenuPos, "time", 1f, "easetype", iTween.EaseType.easeOutSine));
		yield return new WaitForSeconds(1.0f);
		CheckForNewBest();
		backButtonEnabled = true;
	}
	
	public virtual void SetNewHighScore() {
		newBest = true;
	}
	
	/// <summary>
	/// Shows the new-best text at most once per SetNewHighScore call.
	/// </summary>
	public virtual void CheckForNewBest() {
		if(newBest) {
			newBestText.DoNewBest();
			newBest = false;
		}
	}
	
	public virtual void HideGameOverMenu() {
		iTween.MoveTo(gameOverMenu, iTween.Hash("position", gameOverMenuHiddenPos, "time", 1f, "easetype", iTween.EaseType.easeOutSine));
		
		var pos = newBestText.transform.position;
		pos.x = 60.0f;
		newBestText.transform.position = pos;
	
	}
	
	
	/// <summary>
	/// Arms the start countdown that the next ProcessBonusLevel call shows; the level timer stays
	/// stopped until the resume countdown finishes.
	/// </summary>
	public virtual void DoBonusLevel(bool _waitForNoFlies) {
		doBonusLevel = true;
		waitForNoFliesOnScreen = _waitForNoFlies;
		doStartBonusLevel = true;
		
		//Stop the timer
		levelTimer.StopTimer();
	}
	
	/// <summary>
	/// Works in stages: a countdown of resumeDuration seconds with the start text, after which the
	/// bonus level starts at the current difficulty and the difficulty rises by one. A drag is seen
	/// when tongueControl.index goes above 1; when it falls back to 1 or less the bonus level ends
	/// and a second countdown runs before the level timer restarts and the start stage is armed
	/// again.
	/// </summary>
	public virtual void ProcessBonusLevel() {
		if(doStartBonusLevel == true) {
			bonusLevelStartText.setActive(true);
			bonusLevelStartText.setText("Bonus Level Go!");
			
			resumeTimer += Time.deltaTime;
			resumeTimerDisplay.setActive(true);
			resumeTimerDisplay.setTime(resumeDuration - resumeTimer);
			
			if(resumeTimer > resumeDuration) {
				resumeTimer = 0;
				resumeTimerDisplay.setActive(false);
				doStartBonusLevel = false;
				
				bonusLevelManager.active = true;
				
				(bonusLevelManager.GetComponent("BonusLevelManager") as BonusLevelManager).InitBonusLevel( currentDifficulty );
				currentDifficulty++;
				
				bonusLevelStartText.setActive(false);
				resumeTimerDisplay.setActive(false);
			}
		}
		
		if(doStartBonusLevel == false)
		{
			if(tongueControl.index > 1)
				hasBonusTongueBeenDragged = true;
			
			if(hasBonusTongueBeenDragged == true && tongueControl.index <= 1) {
				hasBonusTongueBeenDragged = false;
				(bonusLevelManager.GetComponent("BonusLevelManager") as BonusLevelManager).EndBonusLevel();
				bonusLevelManager.active = false;
				doResumeLevel = true;
				resumeTimerDisplay.setActive(true);
				bonusLevelStartText.setActive(true);
				bonusLevelStartText.setText("Resuming...");
			}
			
			if(doResumeLevel == true) {
				resumeTimer += Time.deltaTime;
				resumeTimerDisplay.setTime(resumeDuration - resumeTimer);
				
				if(resumeTimer > resumeDuration) {
					doBonusLevel = false;
					
					resumeTimer = 0;
					doResumeLevel = false;
					resumeTimerDisplay.setActive(false);
					levelTimer.StartTimer();
					
					doStartBonusLevel = true;
					bonusLevelStartText.setActive(false);
					bonusBugCreated = false;
				}
			}
		}
	}
	
	public virtual void ResetToMenu()
	{
		levelEditor.gameObject.active = false;
		StartCoroutine(setState("mainmenu"));
		tongueDisabled = false;
	}
	
	public virtual void ProcessInput()
	{
		// Escape pauses only outside the tutorial; PauseGame itself acts only in the play state.
		if(!playTutorial && Input.GetKeyDown(KeyCode.Escape) == true) {
			PauseGame();
		}
		
		//Check for Input
		if(!tongueDisabled) {
			ProcessTouch();
		}
	}
	
	/// <summary>
	/// Mouse form of the drag: pressing Fire1 starts a drag, releasing it retracts the tongue, and
	/// while held each frame adds the cursor's world point as a vertex. The drag also ends when the
	/// cursor has not moved since the last frame after more than three vertices, when the tongue is
	/// at maximum length, or after FrogOneMaxMovetime seconds.
	/// </summary>
	public virtual void ProcessMouse() {
		if(bIsFrozen == true) {
			ProcessFrozen();
			return;
		}
		
		if(Input.GetButtonDown("Fire1") == true)  {
			bCanDragWithMouse = true;
			FrogOneMoveTimer = 0;
			// Reset to zero so the first frame of a drag is not taken as a cursor that stayed
			// still, unless the cursor is exactly at the world origin.
			prevMousePos = Vector3.zero;
			
			if( enableFingerTrail == true )
				fingerTrail.emit = true;
		}
				
		if(Input.GetButtonUp("Fire1") == true)  {
					
			bCanDragWithMouse = false;
			RetractTongue();
			
			if( enableFingerTrail == true )
				fingerTrail.emit = false;
			
		}
				
		if(bCanDragWithMouse == true) {
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = 0;
			
			currMousePos = mousePos;
			
			tongueControl.addVertex(mousePos); 
					
			if(enableFingerTrail == true)
				fingerTrail.transform.position = mousePos;
			
			//Kick off the tongue if the mouse has not moved
			if(currMousePos == prevMousePos && tongueControl.getVertCount() > 3) {
				RetractTongue();
				bCanDragWithMouse = false;
			}
			
			prevMousePos = currMousePos;
			
			//Retract the tongues if it reaches max length
			if(tongueControl.IsTongueLengthAtMaximum() == true) {
				RetractTongue();
				bCanDragWithMouse = false;
			}	
			
			//Or if the maximum time limit expires
			FrogOneMoveTimer += Time.deltaTime;
			if(FrogOneMoveTimer > FrogOneMaxMovetime) {
				RetractTongue();
				bCanDragWithMouse = false;
			}
							
		}
		
	}
	
	public virtual void ProcessTongue() {
		
		
	}
	
	public virtual void SetEnvironmentActive(bool _active)
	{
		
	}
	
	/// <summary>
	/// Energy lost is three quarters of the current tongue length, e.g. a length of 20 costs 15.
	/// </summary>
	public virtual void DoTongueEnergyLoss() {
		tongueEnergyLoss = tongueControl.GetTongueLength() * 0.75f;
		tongueEnergy -= tongueEnergyLoss; 
	}
	
	public virtual void ProcessFrozen() {
		frozenTimer += Time.deltaTime;
		
		if(frozenTimer > frozenDuration) {
			bIsFrozen = false;
		}
		
	}
	
	public virtual void ProcessTouch() {
		if(bIsFrozen == true) {
			ProcessFrozen();
			return;
		}
		
		switch(touchState) {
			
			case 0: 
				if( enableFingerTrail == true )
					fingerTrail.emit = false;
				
				if(Input.touchCount > 0) {
					// Only the first touch is tracked. In state 1 touch still holds this copy, so
					// a drag begins only if that touch was in its Began phase when first seen;
					// otherwise state 1 waits until every finger lifts.
					touch = Input.GetTouch(0);
					touchState = 1;
				}
				
				break;
				
			case 1:
				
				if(Input.touchCount == 0) {
					touchState = 0;
				} else if(touch.phase == TouchPhase.Began){
					// The drag begins only if a sphere of radius 2, cast up to 20 units, hits
					// layer 8, selected by the mask 1 << 8.
					Ray ray = Camera.main.ScreenPointToRay ( new Vector3(touch.position.x, touch.position.y, 0) );			
					int layerMask = 1 << 8;
					RaycastHit hit;
					if ( Physics.SphereCast( ray, 2f, out hit, 20f, layerMask) ) {
						allowDrag = true;
						
						frogAnim.Ready();
						
						FrogOneMoveTimer = 0;
						touchState = 2;
						// Depth 100 is the distance from the camera used to turn the screen point
						// into a world point; z is then flattened to 0.
						initialTouchPos = Camera.main.ScreenToWorldPoint( new Vector3(touch.position.x, touch.position.y, 100) );
						initialTouchPos.z = 0;
					}
				}
				break;
				
			case 2: //Drag
				
				if(Input.touchCount == 0) {
					touchState = 0;
					RetractTongue();
					if( enableFingerTrail == true )
						fingerTrail.emit = false;
					
					
				} else {
					touch = Input.GetTouch(0);
					touchPos = Camera.main.ScreenToWorldPoint( new Vector3(touch.position.x, touch.position.y, 100) );
					touchPos.z = 0;
					
					// Until the finger has moved moveThreshold from its start, the method returns
					// before adding vertices and before the drag timer advances, so a resting
					// finger never times out; RetractTongue clears passedThreshold for the next
					// drag.
					if(passedThreshold == false) {
						if(Vector3.Distance( initialTouchPos, touchPos) >= moveThreshold ) {
							passedThreshold = true;
						} else {
							return;
						}
					}
					
					
					if(touchPos.y > minTongueDrawHeight) {
						tongueControl.addVertex(touchPos);  //Add a tongue vertex
						
						if(enableFingerTrail == true)
						{ 
							fingerTrail.transform.position = touchPos;
							if(fingerTrail.emit == false)
								fingerTrail.emit = true;
						}
						frogAnim.Up();
					}
					
					// Speed in screen pixels per second; the tongue-out sound is requested only
					// while tongueSound is null, so it starts once until that reference is
					// cleared.
					float speed = touch.deltaPosition.magnitude / touch.deltaTime;
					
					
					if(speed > tongueSoundSpeedThreshold) {
						
						if(tongueSound == null)
							tongueSound = audioMan.PlayTongueOut();
					}
						
					// Reaching maximum length or the time limit ends the drag with a retract and
					// returns to the idle step.
					if(tongueControl.IsTongueLengthAtMaximum() == true) {
						touchState = 0;
						RetractTongue();
						if( enableFingerTrail == true )
							fingerTrail.emit = false;
					}	
					
					
					FrogOneMoveTimer += Time.deltaTime; //Counting time up to the max
					if(FrogOneMoveTimer > FrogOneMaxMovetime) {
						touchState = 0;
						RetractTongue();
						if( enableFingerTrail == true )
							fingerTrail.emit = false;
					}
				}
				break;
		}
		
	}
	
	public virtual void StartWhipSound()
	{
		whipLoopSound.pitch = 1.25f;
		whipLoopSound.volume = 1.00f;
		whipLoopSound.Play();
		isPlayingWhipLoop = true;
		doWhipLoopFade = false;
	}
	
	/// <summary>
	/// With half the drag time used, pitch is 0.15 + 0.35 = 0.5. The first volume term is -0.6
	/// times log10 of the length ratio, so a tongue at a tenth of its maximum gives 0.6 and a
	/// full-length tongue gives 0, and half the time used adds 0.1. Reaching 99% of maximum length
	/// ends the loop.
	/// </summary>
	public virtual void ProcessWhipSound() {
		float timeRate = FrogOneMoveTimer/FrogOneMaxMovetime;
		float tongueRate = tongueControl.tongueLength/tongueControl.maxTongueLength;
		
		float timePitch = (1-timeRate) * 0.30f;
		float tonguePitch = (1-timeRate) * 0.70f;
		
		whipLoopSound.pitch = timePitch + tonguePitch;
		
		float timeVolume = (1- (1 + Mathf.Log10(tongueRate))) * 0.60f;
		float tongueVolume = (1 - timeRate) * 0.20f;
		whipLoopSound.volume = timeVolume + tongueVolume;
		
		if(tongueRate >= 0.99f) {
			EndWhipSound();
		}
	}
	
	/// <summary>
	/// Starts the fade that ProcessWhipFade carries out and plays the end sound at a random pitch
	/// between minEndWhipPitch and maxEndWhipPitch.
	/// </summary>
	public virtual void EndWhipSound() {
		
		isPlayingWhipLoop = false;
		doWhipLoopFade = true;
		
		whipEndSoundTwo.pitch = UnityEngine.Random.Range(minEndWhipPitch, maxEndWhipPitch);
		whipEndSoundTwo.Play();
		
		
	}
	public virtual bool isDraggingTongue() {
		
		if(touchState == 2)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Touch, mouse and Freeze paths end drags here: it starts the tongue retract, returns
	/// touchState to 0 and clears passedThreshold, so the next touch starts from the idle step.
	/// </summary>
	public virtual void RetractTongue() {
		
		CanMoveFrogOneTongue = false;
		
		tongueControl.doRetractTongue();
		
		CanStartShooting = false;
		touchState = 0;
		frogAnim.Back();
		audioMan.PlayTongueBack();
		passedThreshold = false;
	}
	
	//Freeze the game
	public virtual void Freeze() {
		// A second freeze while already frozen does nothing and does not restart frozenTimer.
		if(bIsFrozen == true) {
			return; //Do nothing
		} else {
			
			frogAnim.StopAllAnimations();
			
			bIsFrozen = true;
			frozenTimer = 0;
			RetractTongue();
			
			flash.gameObject.active = true;
			flash.Flash();
			frogBlack.DoFrozen();
			
			if( enableFingerTrail == true )
				fingerTrail.emit = false;
		}
	}
	
	public virtual void AddTime() {
		levelTimer.AddTime (5.0f);
		
		
	}
	
	public virtual void SubtractTime() {
		levelTimer.SubtractTime (5.0f);
	}
	
	/// <summary>
	/// Called from Update once the hat animation ends: switches to play, which hides the ad banner
	/// and shows the pause button outside the tutorial, removes leftover bonus bugs and resets the
	/// tongue and counters. The tutorial gets a 10-second timer that is not started here; a normal
	/// game resets and starts the level timer.
	/// </summary>
	public virtual void startGame() {
		ai.startGame(true);
		StartCoroutine(setState("playgame"));
		
		levelEditor.battleList.Reset();
		SetEnvironmentActive(true);
		timePlayed = 0;
		currentDifficulty = 0;
		bonusBugCreated = false;
		
		GameObject[] destroyMe = GameObject.FindGameObjectsWithTag("BonusBug");
		foreach(GameObject go in destroyMe) {
			Destroy(go);
		}
		
		tongueControl.InitTongue();
		numBugsMissed = 0;
		
		if(playTutorial == true) {
			levelTimer.levelTimer = 10;
			levelTimer.levelDuration = 10;
		} else {
			levelTimer.setActive(true);
			levelTimer.ResetTimer();
			levelTimer.StartTimer();
		}
		audioMan.ResetPlayFlySound();
	}
	
	/// <summary>
	/// Returns null for a number outside 0 to 17.
	/// </summary>
	public virtual string getState() {
		string currentState = null;
		
		switch(gameState) {
			case 0: 
				currentState = "mainmenu";
				break;
			case 1: 
				currentState = "highscores";
				break;
			case 2: 
				currentState = "startgame";
				break;
			case 3: 
				currentState = "playgame";
				break;
			case 4: 
				currentState = "gameover";
				break;
			case 5: 
				currentState = "extrasmenu";
				break;
			case 6: 
				currentState = "socialmenu";
				break;
			case 7:
				currentState = "statsmenu";
				break;
			case 8:
				currentState = "helpmenu";
				break;
			case 9:
				currentState = "editor";
				break;
			case 10:
				currentState = "makebet";
				break;
			case 11:
				currentState = "showwinnings";
				break;
			case 12: 
				currentState = "shop";
				break;
			case 13:
				currentState = "paused";
				break;
			case 14:
				currentState = "credits";
				break;
			case 15:
				currentState = "showobjectives";
				break;
			case 16:
				currentState = "quitprompt";
				break;
			case 17:
				currentState = "intro";
				break;
		}
		
		return currentState;
		
	}
	
	public virtual void GotoMainMenu() {
		StartCoroutine(setState("mainmenu"));
	}

	
	/// <summary>
	/// Every object tagged Twinkle needs a Twinkle_01 component; otherwise the cast gives null and
	/// SetActive throws.
	/// </summary>
	public virtual void ShowTwinkles() {
		GameObject[] twinkles = GameObject.FindGameObjectsWithTag("Twinkle");
		
		foreach(GameObject go in twinkles) {
			Twinkle_01 script = (Twinkle_01)go.GetComponent(typeof(Twinkle_01));
			script.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each branch sets gameState and prepares its screen. Only the gameover branch yields, so the
	/// others finish inside StartCoroutine and callers see the new state on their next line;
	/// gameover runs up to its two-second wait at once and the rest later, after other states may
	/// have been set. As an iterator it does nothing unless passed to StartCoroutine, as every call
	/// here is.
	/// </summary>
	public virtual IEnumerator setState(string _state) {
		
		switch(_state) 
		{
			case "mainmenu": //Main Menu
				gameState = 0;
				
				adBanner.Show();
				
				if(GameObject.Find("__JALSATO") != null)
					GameObject.Find("__JALSATO").SendMessage("ShowWidget");
				Camera.main.transform.position = cameraPosMainMenu;				
				levelTimer.setActive(false);
				HideGameOverMenu();
				levelEditor.battleList.Reset();
				
				SetEnvironmentActive(false);
				frogControl.HideScore();
				audioMan.Play(Music.Title);
				
				om.ResetActiveObjectives();
				om.ShowObjectives();
				sm.HideStats();
				ShowTwinkles();
				break;
			case "highscores": //High Scores Menu
				gameState = 1;
				Camera.main.transform.position = cameraPosHighScores;
				ShowExtrasMenuButtons(false);
				ShowMainMenuButtons(false);
				ShowHighScoresButtons(true);
				break;
			case "startgame": //Start Game
				// Ignored if a start is already in progress, so repeated presses do not
				// re-initialise the level.
				if(gameState == 2) 
					break;
				gameState = 2;	
			
				didPlayGameUpsideDown = true;
				checkOrientationTimer = 0;
				Camera.main.transform.position = cameraPosMainMenu;
				ShowMainMenuButtons(false);
				
				levelEditor.battleList.ShowPaths(false);
				
				levelEditor.battleList.InitLevel();
				// Starting difficulty that ProcessGameFlow raises later: the level-one chance and
				// paths from 3 to 6.
				levelEditor.battleList.SetSameFlyComboChance( levelOneSameFlyChance );
				levelEditor.battleList.squadFrequency = 3.0f;
				levelEditor.battleList.minPaths = 3;
				levelEditor.battleList.maxPaths = 6;
				tongueControl.InitTongue();
				numBugsMissed = 0;
				currentComboSpiders = 0;
				
				// The tutorial gets 10 seconds on a hidden timer; a normal game shows a 60-second
				// timer.
				if(playTutorial == true) {
					levelTimer.levelTimer = 10;
					levelTimer.setActive(false);
					
					levelEditor.battleList.SetTutorialDescriptionText("Welcome");
					
					levelEditor.battleList.tutorialFinished = false;
				} else {
					levelTimer.setActive(true);
					levelTimer.setTime(60.0f);
				}
				
				frogControl.startGame();
				frogControl.ShowScore();
				ShowClock();
				speedClock.HideAllMultipliers();
				speedClock.Reset();
				
				sm.ResetGameStats();
				am.SaveProgress();
				
				am.HideAchievements();
				am.SetProgressToAchievement("Score250", 0);
				am.SetProgressToAchievement("Score500", 0);
				am.SetProgressToAchievement("Score1000", 0);
				am.SetProgressToAchievement("Score2000", 0);
				am.SetProgressToAchievement("Score3000", 0);
				
				om.ResetActiveObjectives();
										
				//Reset the speed to make the game playable if it wasn't reset before
				Time.timeScale = 1.0f;
				// Draws this game's spider spacing: an interval between the initial value minus 1
				// and plus 2 seconds, and a per-spawn decrease between 0.5 and 1 second.
				spawnSpiderInterval = UnityEngine.Random.Range( initialSpawnSpiderInterval - 1.0f, initialSpawnSpiderInterval + 2.0f );
				spawnSpiderIntervalDecreaseRate = UnityEngine.Random.Range(0.50f, 1.00f);
				spawnSpiderTimer = 0;
				
				break;
			case "playgame": //Game Screen
				gameState = 3;
				Camera.main.transform.position = camGamePosition;
				if(!playTutorial)
					levelTimer.setActive(true);
				
				adBanner.Hide();
				if(GameObject.Find("__JALSATO") != null)
					GameObject.Find("__JALSATO").SendMessage("HideWidget");
				if(!playTutorial)
					ShowPauseButton();
				break;
			case "gameover": //Game Over Menu
				gameState = 4;
			
			adBanner.Show();
			
				freezeImage.HideFreeze();
				// The play count rises before RateMeCheck near the end of this branch, so the game
				// just finished counts toward the prompt.
				IncrementPlayedCount();
				
				ai.startGame(false);
				
				Camera.main.transform.position = cameraPosGameOver;
				levelTimer.setActive(false);
				levelTimer.StopTimer();
				levelTimer.setTime(0);
				// Read before ResetTongue runs, and needs at least one drag so a game with no
				// drags does not earn the objective.
				bool noMissedDrags = tongueControl.NoMissedDrags() && tongueControl.totalDragCount > 0;
				tongueControl.ResetTongue();
				
				frogControl.HideScore();
				
				//Show this results
				thisGameScore.DoScore((int)sm.GetGameStat("Points"));
				bestGameScore.UpdateHighScore();
				
				Time.timeScale = 1.0f;
				doFreezeEffect = false;
				HideFreezeMessage();
				bIsFrozen = false;
				
				audioMan.PlayFX(AudioFX.EndGameClapping, 1.0f);
				
				//Reset the tongueDrag combo
				tongueControl.numCombosInARow = 0;
				
				//Reset the clock
				tongueControl.speedLevel = 0;
				
				//Save the achievements for completed level, combo number, etc
				am.SaveProgress();
				
				//Save the stats
				sm.SaveStats();
				
				HideClock();
				speedClock.InitLevels();
				
				speedClock.SetTargetSpeed(0.0f);
				
				HidePauseButton();
				
				playTutorial = false;
				DisableTutorial();
				
				//Check for Objectives
				if(sm.GetGameStat("Points") == 42)
					om.Add("ScoreExactly42Points", 1.0f);
				
				if(sm.GetGameStat("Points") == 250)
					om.Add("ScoreExactly250Points", 1.0f);
				
				if(sm.GetGameStat("Points") == 8888)
					om.Add("ScoreExactly8888Points", 1.0f);
				
				// Needs at least one StrongFly and none of the other four counted kinds.
				if(sm.GetGameStat("NormalFly") == 0 && sm.GetGameStat("NormalFlyTwo") == 0 && sm.GetGameStat("NormalFlyThree") == 0
					&& sm.GetGameStat("FastFly") == 0 && sm.GetGameStat("StrongFly") > 0)
					om.Add("EatOnlyBrownBugs", 1.0f);
				
				if(noMissedDrags == true)
					om.Add("NoMissedDrags", 1.0f);
				
				if(DidPlayUpsideDown() == true)
					om.Add("PlayGameUpsideDown", 1.0f);
				
				// The thresholds add up: 15 misses earns all four objectives, 35 earns only the 40
				// and 50 ones.
				if( numBugsMissed <= 20 ) om.Add("20OrLessBugsMissed", 1.0f);
					
				if( numBugsMissed <= 30 ) om.Add("30OrLessBugsMissed", 1.0f);
					
				if( numBugsMissed <= 40 ) om.Add("40OrLessBugsMissed", 1.0f);
					
				if( numBugsMissed <= 50 ) om.Add("50OrLessBugsMissed", 1.0f);
				
				// Escape on the winnings screen stays ignored until ShowGameOverMenu enables it
				// again.
				backButtonEnabled = false;
				
				// Scaled seconds; this branch has just set Time.timeScale to 1, so the wait
				// completes even when reached from the pause menu.
				yield return new WaitForSeconds(2.0f);
				
				// Completed objectives take the screen instead of the game over menu, and the
				// objectives manager's coroutine carries on from there.
				if( om.IsAnyObjectiveComplete() == true ) {
					ShowObjectivesAtEndGame();
					yield return new WaitForSeconds(1.0f);
					
					om.StartCoroutine(om.ProcessCompletedObjectives());
					
				}
				else
					StartCoroutine(ShowGameOverMenu());
				
				RateMeCheck();
				
				int score = frogControl.GetScore();
								
				if(GameObject.Find("__JALSATO") != null)
				{
					GameObject.Find("__JALSATO").SendMessage("ReportScore", score);
					GameObject.Find("__JALSATO").SendMessage("ShowWidget");
				}
				
				break;
			case "socialmenu": //Social Menu
				gameState = 5;
				Camera.main.transform.position = cameraPosSocialMenu;
				ShowMainMenuButtons(false);
				ShowSocialMenuButtons(true);
				break;
			case "extrasmenu": //Extras
				gameState = 6;
				Camera.main.transform.position = cameraPosExtrasMenu;
				ShowHighScoresButtons(false);
				ShowMainMenuButtons(false);
				ShowStatsMenuButtons(false);
				ShowExtrasMenuButtons(true);
				break;	
			case "statsmenu": //Stats
				gameState = 7;
				Camera.main.transform.position = cameraPosStatsMenu;
				ShowExtrasMenuButtons(false);
				ShowStatsMenuButtons(true);
				break;
			case "helpmenu": //Help
				gameState = 8;
				Camera.main.transform.position = cameraPosHelpMenu;
				ShowMainMenuButtons(false);
				ShowHelpMenuButtons(true);
				break;
			case "editor": //Editor
				gameState = 9;
				ShowMainMenuButtons(false);
				levelEditor.gameObject.active = true;
				break;
			case "makebet": //Betting
				gameState = 10;
				ShowMainMenuButtons(false);
				scoreGoal = pm.GetHighScore();
				break;
			case "showwinnings": //ShowWinnings
				gameState = 11;
				mainMenuButton.active = true;
				break;	
			case "shop": //Shop
				gameState = 12;
				break;
			case "paused": //Pause
				gameState = 13;
				break;
			case "credits": //Credits
				gameState = 14;
				break;
			case "showobjectives": //Objectives
				gameState = 15;
				break;
			case "quitprompt": //Quit Prompt
				gameState = 16;
				break;
			case "intro": //Intro
				gameState = 17;
				break;
		}
	}
	
	public virtual bool DidPlayUpsideDown(){return didPlayGameUpsideDown;}
	
	
	public virtual void ShowTutorialTimer(float _time) {
		levelTimer.levelTimer = _time;
		levelTimer.setActive(true);
	}
	public virtual void HideFreezeMessage() {
		iTween.MoveTo(freezeMessage, iTween.Hash("y", 35, "time", 1.0f, "easetype", iTween.EaseType.spring));
	}
	
	public virtual void ShowFreezeMessage() {
		iTween.MoveTo(freezeMessage, iTween.Hash("y", 26.86942f, "time", 1.0f, "easetype", iTween.EaseType.spring));
	}
	
	public virtual void ShowHelpMenuButtons(bool _bShow)
	{
		
	}
	
	public virtual void ShowStatsMenuButtons(bool _bShow)
	{
		
	}
	
	public virtual void ShowHighScoresButtons(bool _bShow)
	{
		
	}
	
	public virtual void ShowExtrasMenuButtons(bool _bShow)
	{
		
	}
	
	public virtual void ShowMainMenuButtons(bool _bShow)
	{
		
	}
	
	public virtual void ShowSocialMenuButtons(bool _bShow)
	{
		
	}
	
	/// <summary>
	/// Scales a rectangle laid out for 960 by 640 down by half on screens 480 pixels wide or less,
	/// e.g. x 480 and width 200 become 240 and 100; wider screens get it unchanged.
	/// </summary>
	public virtual Rect ConvertRect(Rect _rect)
	{
		
		if(Screen.width > 480) {
			return _rect;
		}
		
		_rect.x = (_rect.x / 960) * 480;
		_rect.y = (_rect.y / 640) * 320;
		_rect.width = (_rect.width / 960) * 480;
		_rect.height = (_rect.height / 640) * 320;
		
		return _rect;
	}
	
	public virtual void GameCenterButtonPressed() {
		FlurryControl.LogEvent("EndGameMenu:LeaderBoardsButton", false);
	}
	
	//Clicking Play Again in the EndGameMenu
	public virtual void RetryButtonPressed() {
		// Resets score, tongue and speed clock, reopens the curtains and goes straight to the
		// startgame branch without passing through the main menu.
		if(newBestText.IsActive() == true)
			return;
		
		DisableUI(1.0f);
		FlurryControl.LogEvent("EndGameMenu:RetryButton", false);
		
		Time.timeScale = 1.0f;
		
		frogControl.ResetScore();
		tongueControl.InitTongue();
		numBugsMissed = 0;
		speedClock.InitLevels();
		
		HideGameOverMenu();
		OpenCurtains();
		
		frogAnim.StartCoroutine(frogAnim.Welcome(0.25f));
		
		levelEditor.battleList.maxCannonShots = 3;
		levelTimer.levelDuration = 60f;
		
		audioMan.PlayFX(AudioFX.StartGameClapping, 1.0f);
		
		om.ResetActiveObjectives();
		om.ShowObjectives();
		
		sm.HideStats();
		
		var pos = newBestText.transform.position;
		pos.x = 60.0f;
		newBestText.transform.position = pos;
		
		StartCoroutine(setState("startgame"));
	}
	
	// <summary>
	// Play CheckTutorial at the Start
	// </summary>
	public virtual bool PlayTutorial() {
		// Defaults to 1, so the tutorial plays until a game over calls DisableTutorial.
		return PlayerPrefs.GetInt("Tutorial_Mode", 1) == 1 ? true : false;
	}
	
	public virtual void PlayButtonPressed()
	{
		
		// Ignored while the quit prompt is up.
		if (gameState == 16) return;
		
		DisableUI(1.0f);
		FlurryControl.LogEvent("PlayButtonPressed", false);
		
		// The tutorial is prepared before the state change so the startgame branch sees
		// playTutorial and sets the hidden 10-second timer.
		if( PlayTutorial() == true ) {
			FlurryControl.LogEvent("PlayTutorial", false);
			playTutorial = true;
			levelEditor.battleList.TurnOnTutorialTitle();
			levelEditor.battleList.CleanUpTutorial();
			levelEditor.battleList.InitialiseTutorial();
		}
		
		
		// The startgame branch already refuses to run twice; this check also skips the music,
		// clapping and menu hiding on a repeated press.
		if(getState() != "startgame")
		{
			frogAnim.StopAllAnimations();
			frogAnim.StartCoroutine(frogAnim.Welcome(0));
			levelEditor.battleList.maxCannonShots = 3;
			levelTimer.levelDuration = 60f;
			StartCoroutine(setState("startgame"));
			
			audioMan.Play(Music.InGame);
			audioMan.StartCoroutine(audioMan.PlayFXDelayed(AudioFX.StartGameClapping, 1.0f, 1.0f));
			HideMainMenu();
			if(objectivesVisibleOnMainMenu == true)
				HideObjectivesOnMainMenu();
		}
	
	}
	
	public virtual void IncrementBugsMissed()
	{
		numBugsMissed++;
	}
	
	public virtual void CreditsBackButtonPressed() {
		if(getState() == "credits") {
			DisableUI(1.0f);
			HideCredits();
			StartCoroutine(MoveMainMenuIntoPlace(0));
			gameState = 0;
			ShowTwinkles();
		}
	}
	
	//Show the credits Panel
	public virtual void CreditsButtonPressed() {
		if (gameState == 16) return;
		
		if(getState() == "mainmenu") {
			DisableUI(1.0f);
			if(objectivesVisibleOnMainMenu == true)
				HideObjectivesOnMainMenu();
			
			HideMainMenuButtons();
			ShowCredits();
			gameState = 14; //Change status to credits
		}
		
	}
	
	/// <summary>
	/// Stops any running tween on the credits first so an earlier show or hide move does not
	/// overlap this one.
	/// </summary>
	public virtual void ShowCredits() {
		iTween.Stop(credits);
		iTween.MoveTo(credits, iTween.Hash("position", creditsVisiblePos,"time", 0.5f, "delay", 0.25f, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject));
		creditsScroll.ResetPosition();
		creditsScroll.BasicScroll(true);
	}
	
	public virtual void HideCredits() {
		iTween.Stop(credits);
		iTween.MoveTo(credits, iTween.Hash("position", creditsHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
		
		creditsScroll.BasicScroll(false);
		creditsScroll.ResetPosition();
	}
	
	/// <summary>
	/// Starts a short variant with 20 cannon shots and a 6-second level duration.
	/// </summary>
	public virtual void ExtraButtonPressed()
	{
		if(getState() != "startgame")
		{
			levelEditor.battleList.maxCannonShots = 20;
			levelTimer.levelDuration = 6f;
			StartCoroutine(setState("startgame"));
		}
	}
	
	/// <summary>
	/// Works only from the pause menu: the game over branch runs up to its two-second wait, the
	/// mainmenu branch then sets state 0 at once, and the rest of game over resumes two seconds
	/// later.
	/// </summary>
	public virtual void QuitButtonPressed()
	{
		//Go to Game Over Screen
		if(getState()== "paused")
		{
			//Do GameOver moves
			StartCoroutine(setState("gameover"));
			StartCoroutine(setState("mainmenu"));
			
		}
	}
	
	public virtual int PointsForNextBonusLevel()
	{
		// Each bonus level needs two more steps than the last: with 10000 per level, difficulty 0
		// needs 10000, 1 needs 30000 and 2 needs 50000.
		pointsRequiredForNextBonusLevel = pointsRequiredPerBonusLevel + (currentDifficulty * pointsRequiredPerBonusLevel * 2);
		return pointsRequiredForNextBonusLevel;
	}
	
	public virtual void DropCoin(Vector3 _pos)
	{
		Instantiate (coin, _pos, Quaternion.identity);
		
		pm.AddNumCoins(1);
		
		
	}
	
	
	/// <summary>
	/// Names not listed here produce no effect.
	/// </summary>
	public virtual void CreateBugExplosion(Vector3 _pos, string _name)
	{
		if(_name == "NormalFly")
			FireExplosion( SFX.Pink, _pos );
		
		if(_name == "NormalFlyTwo")
			FireExplosion( SFX.Green, _pos );
		
		if(_name == "NormalFlyThree")
			FireExplosion( SFX.Red, _pos );
		
		if(_name == "FastFly")
			FireExplosion( SFX.Fast, _pos );
		
		//Since both are Brown Bugs now
		if(_name == "ShieldFly")
			FireExplosion( SFX.Bad, _pos );
		
		if(_name == "FreezeClock")
			FireExplosion( SFX.Freeze, _pos );
		
		if(_name == "BadFly")
			FireExplosion( SFX.Bad, _pos );
		
		
	}
	
	/// <summary>
	/// Picks the first diamond whose renderer is off and the first catch effect whose canProcess is
	/// false and starts only those; when every pooled object is busy nothing plays. Either half can
	/// be switched off by its flag.
	/// </summary>
	public virtual void FireExplosion(SFX _sfxType, Vector3 _pos) {
		if( !disableDiamondFlash ) {
			foreach( GameObject go in diamondArray ) {
				
				if( !go.renderer.enabled ) {
					DiamondFlash dFlash = (DiamondFlash)go.GetComponent(typeof(DiamondFlash));
					dFlash.Explode( _pos, tongueControl.GetTongueAngle() );
					break;
				}
				
			}
		}
		
		if( !disableExplosions ) {
			
			foreach( GameObject go in SFXArray[(int)_sfxType].fxArray ) {
				
				SfxBugCatch sfxBug = (SfxBugCatch)go.GetComponent(typeof(SfxBugCatch));
				
				if( !sfxBug.canProcess ) {
					sfxBug.Explode( _pos );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Sending the app to the background during a normal game opens the pause menu and stops time.
	/// </summary>
	public virtual void OnApplicationPause (bool _paused) {
		if (getState () == "playgame" && _paused == true && !playTutorial) {
			PauseGame ();
		}
	}
	
	/// <summary>
	/// The current time scale is saved before time stops so WaitForResume can restore whatever
	/// speed was running, including a slowed freeze; the pause menu and objectives tweens ignore
	/// time scale and still move.
	/// </summary>
	public virtual void PauseGame () {
		if (getState () == "playgame") {
			DisableUI (1.0f);
			FlurryControl.LogEvent ("InGame:PauseButton", false);
			StartCoroutine (setState ("paused"));
			oldTimeScale = Time.timeScale;
			Time.timeScale = 0;
			
			HidePauseButton ();
			ShowPauseMenu ();
			om.ShowObjectives ();
			ShowObjectivesAtPauseMenu ();
			levelTimer.StopTimer ();
		}
	}
	
	public virtual void ResumeGame () {
		if (getState () == "paused") {
			DisableUI(1.0f);
			FlurryControl.LogEvent ("PauseMenu:ResumeButton", false);
			HidePauseMenu ();
			HideObjectivesAtEndGame ();
			WaitForResume ();
		}
	}
	
	/// <summary>
	/// Time runs again at once, but the play state and level timer return only after 0.5 seconds;
	/// until then gameState stays paused, so Update runs no play logic.
	/// </summary>
	public virtual void WaitForResume () {
		
			//resume time and continue after a short delay
		Time.timeScale = oldTimeScale;
		StartCoroutine (DelayedResume ());
	}
	
	public virtual IEnumerator DelayedResume () {
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (setState ("playgame"));
		levelTimer.StartTimer ();
	}
	
	public virtual void ShowPauseMenu () {
		iTween.MoveTo (pauseMenu, iTween.Hash ("position", pauseMenuVisiblePos, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, 
		"ignoretimescale", true));
	}
	
	public virtual void HidePauseMenu () {
		iTween.MoveTo (pauseMenu, iTween.Hash ("position", pauseMenuHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, 
		"ignoretimescale", true));
	}
	
	/// <summary>
	/// Tears the game down without a game over: timers, tongue, freeze and clock reset and the
	/// tutorial is cleaned up; the main menu state is set at once and the panels return after one
	/// second.
	/// </summary>
	public virtual void PauseMenuHomeButtonPressed () {
		DisableUI(1.0f);
		freezeImage.HideFreeze ();
		FlurryControl.LogEvent ("PauseMenu:HomeButton", false);
		levelTimer.setActive (false);
		levelTimer.StopTimer ();
		levelTimer.setTime (0);
		
		tongueControl.ResetTongue ();
		frogControl.HideScore ();
		
		Time.timeScale = 1.0f;
		doFreezeEffect = false;
		HideFreezeMessage ();
		bIsFrozen = false;
		
		//Reset the tongueDrag combo
		tongueControl.numCombosInARow = 0;
		
		//Reset the clock
		tongueControl.speedLevel = 0;
		
		//Save the achievements for completed level, combo number, etc
		am.SaveProgress ();
		
		HideClock ();
		speedClock.InitLevels ();
		
		speedClock.SetTargetSpeed (0.0f);
		
		HidePauseButton ();
		HidePauseMenu ();
		HideObjectivesOnMainMenu ();
		
		CloseCurtains ();
		
		levelEditor.battleList.Reset ();
		levelEditor.battleList.InitLevel ();
		
		if (playTutorial) {
			playTutorial = false;
			levelEditor.battleList.CleanUpTutorial ();
		}
		
		StartCoroutine (MoveMainMenuIntoPlace (1.0f));
		StartCoroutine (setState ("mainmenu"));
	}
	
	/// <summary>
	/// Resets the level from the pause menu; the restart itself happens in CloseAndOpenCurtains,
	/// which enters the startgame branch after 1.25 seconds, once time scale 1 has been restored
	/// here.
	/// </summary>
	public virtual void PauseMenuRetryButtonPressed () {
		DisableUI(1.0f);
		freezeImage.HideFreeze ();
		
		levelEditor.battleList.Reset ();
		
		FlurryControl.LogEvent ("PauseMenu:RetryButton", false);
			
		Time.timeScale = 1.0f;
		
		
		HidePauseMenu ();
		HideObjectivesOnMainMenu ();
		frogAnim.StartCoroutine (frogAnim.Welcome (0.25f));
		
		levelEditor.battleList.happyEndingInit = false;
		levelEditor.battleList.maxCannonShots = 3;
		levelEditor.battleList.ResetSquadFrequency ();
		levelTimer.levelDuration = 60.0f;
		levelTimer.setTime (60.0f);
		StartCoroutine (CloseAndOpenCurtains ());
		
		tongueControl.ResetTongue ();
		
		
		speedClock.InitLevels ();
		
		audioMan.PlayFX(AudioFX.StartGameClapping, 1.0f);
		
		doFreezeEffect = false;
		HideFreezeMessage ();
		speedClock.SetTargetSpeed (0.0f);
		tongueControl.InitTongue ();
		numBugsMissed = 0;
		om.ResetActiveObjectives ();
		om.ShowObjectives ();
		Time.timeScale = 1.0f;
		
		
		if(playTutorial) {
			playTutorial = true;
			levelEditor.battleList.CleanUpTutorial ();
		}
	}
	
	public virtual IEnumerator CloseAndOpenCurtains () {
		CloseCurtains ();
		yield return new WaitForSeconds (1.25f);
		
		frogControl.ResetScore ();
		
		OpenCurtains();
		StartCoroutine(setState("startgame"));
	}
	
	public virtual void TurnOnMusic()
	{
		// The quit prompt blocks the toggles; the calls in Start run before Start sets the intro
		// state.
		if (gameState == 16) return;
		
		FlurryControl.LogEvent("MainMenu:MusicOn", false);
		musicOnButton.active = true;
		musicOffButton.active = false;
		
		audioMan.TurnOnMusic();
		PlayerPrefs.SetInt("music_on", 1);
	}
	
	public virtual void TurnOffMusic()
	{
		if (gameState == 16) return;
		
		FlurryControl.LogEvent("MainMenu:MusicOff", false);
		
		
		musicOffButton.active = true;
		musicOnButton.active = false;
		
		
		audioMan.TurnOffMusic();
		PlayerPrefs.SetInt("music_on", 0);
	}
	
	public virtual void TurnOnSound()
	{
		if (gameState == 16) return;
		
		soundOnButton.active = true;
		soundOffButton.active = false;
		
		PlayerPrefs.SetInt("sound_on", 1);
		audioMan.EnableFX();
	}
	
	public virtual void TurnOffSound()
	{
		if (gameState == 16) return;
		
		soundOffButton.active = true;
		soundOnButton.active = false;
		
		PlayerPrefs.SetInt("sound_on", 0);
		audioMan.DisableFX();
	}
	
	//Objectives Animations
	public virtual void ShowObjectivesAtPauseMenu() {
		// ignoretimescale lets these panels move while the pause holds time at 0.
		iTween.MoveTo(objectives, iTween.Hash("position", objectivesPauseMenuPosVisible, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", false, "ignoretimescale", true));
	}
	
	public virtual void ShowObjectivesAtEndGame() {
		iTween.MoveTo(objectives, iTween.Hash("position", objectivesEndGamePosVisible, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", false, "ignoretimescale", true));
	}
	
	public virtual void HideObjectivesAtEndGame() {
		iTween.MoveTo(objectives, iTween.Hash("position", objectivesEndGamePosHidden, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", false, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Unlike the pause and end-game moves, this one follows the time scale and starts after a 0.1
	/// second delay.
	/// </summary>
	public virtual void ShowObjectivesOnMainMenu() {
		iTween.MoveTo(objectives, iTween.Hash("position", objectivesMainMenuPosVisible, "delay", 0.1f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", false, "ignoretimescale", false));
		objectivesVisibleOnMainMenu = true;
	}
	
	public virtual void HideObjectivesOnMainMenu() {
		iTween.MoveTo(objectives, iTween.Hash("position", objectivesMainMenuPosHidden, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", false, "ignoretimescale", false));
		objectivesVisibleOnMainMenu = false;
	}
	
	public virtual void ObjectivesButtonPressed() {
		if (gameState == 16) return;
		
		// A second press while the objectives are shown does nothing.
		if(objectivesVisibleOnMainMenu == false) {
			DisableUI(1.0f);
			iTween.MoveTo(objectivesBackButton, iTween.Hash("x", -16.20f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
			
			ShowObjectivesOnMainMenu();
			HideMainMenuButtons();
			FlurryControl.LogEvent("MainMenu:ObjectivesButtonPressed", false);
			gameState = 15;
		}
	}
	
	/// <summary>
	/// Used by the back button and by Escape in Update; it always returns to the main menu state.
	/// </summary>
	public virtual void ObjectivesBackButtonPressed() {
		DisableUI(1.0f);
		iTween.MoveTo(objectivesBackButton, iTween.Hash("x", -31.10f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		HideObjectivesOnMainMenu();
		StartCoroutine(MoveMainMenuIntoPlace(0));
		gameState = 0;
		ShowTwinkles();
	}
	
	public virtual void ShowPauseButton() {
		iTween.MoveTo(pauseButton, iTween.Hash("position", pauseButtonVisiblePos, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", true, "ignoretimescale", true));
	}
	
	public virtual void HidePauseButton() {
		iTween.MoveTo(pauseButton, iTween.Hash("position", pauseButtonHiddenPos, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "islocal", true, "ignoretimescale", true));
	}
	
	/// <summary>
	/// The message includes the current game's points and appStoreURL.
	/// </summary>
	public virtual void ShareScore() {
		//Invoke Android Share
		((OpenShareDialogJNI)GameObject.Find("AndroidShare").GetComponent(typeof(OpenShareDialogJNI))).DoShareMessage("Mister Frog", "Hey, I scored " + sm.GetGameStat("Points") + " points playing #MisterFrog!!! Beat that! Download here: " + appStoreURL + " . It's a really addictive game!");
	}
	
	public virtual void RateMeCheck() {
		Debug.Log("RateMe Check Called");
		
		// Prompts once the play count exceeds the stored prompt amount, which defaults to
		// playedGamesBeforeRateMe, so with 9 the first prompt comes after the tenth game.
		if(GetPlayedCount() > GetPlayedCountPromptAmount()) {
			Debug.Log("Play Count Valid - Calling askToRate");
			RateMe.askToRate(APP_ID, "Enjoying Mister Frog?", "If so, please rate this game with 5 stars on the Play Store so we can keep the free updates coming", "Yes, rate it!", "Remind Me Later", "Don't ask again");
		}
		
	}
	
	//Rate Me Plugin Variables
	public virtual void IncrementLaunchCount() {
	}
	
	public virtual void IncrementPlayedCount() {
		// Uses the same key that GetPlayedCount reads.
		PlayerPrefs.SetInt("mrfrog-played-count", (PlayerPrefs.GetInt("mrfrog-played-count", 0) + 1));
		Debug.Log("Play Count: " + PlayerPrefs.GetInt("mrfrog-played-count", 0));
		
	}
	
	public virtual int GetLaunchCount() {
		return 0;
	}
	
	public virtual int GetPlayedCount() {
		return PlayerPrefs.GetInt("mrfrog-played-count", 0);
	}
	
	public virtual int GetPlayedCountPromptAmount() {
		return PlayerPrefs.GetInt("mrfrog-played-count-prompt-amount", playedGamesBeforeRateMe);
	}
	
	public virtual void SetupRateMe() {
		RateMeListener.OnRateClickedEvent += OnRateClicked;
		RateMeListener.OnRemindMeClickedEvent += OnRemindMeClicked;
		RateMeListener.OnCancelClickedEvent += OnCancelClicked;
		
		// The remind-me delay is three days.
		RateMe.setRemindMeDelay(new System.TimeSpan(3,0,0,0));
	}
	
	public virtual void OnRateClicked() {
		Debug.Log ("RateMePluginExample - Rate button clicked");
	}
	
	public virtual void OnRemindMeClicked() {
		Debug.Log ("RateMePluginExample - RemindMe button clicked");
		
		// Pushes the next prompt back by playedGamesBeforeRateMe games: with 9, a prompt amount of
		// 9 becomes 18, so RateMeCheck next prompts after the nineteenth game.
		PlayerPrefs.SetInt("mrfrog-played-count-prompt-amount", GetPlayedCountPromptAmount() + playedGamesBeforeRateMe);
	}
	
	public virtual void OnCancelClicked() {
		Debug.Log ("RateMePluginExample - Cancel button clicked");
	}

}
