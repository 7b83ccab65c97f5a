/*
 * Spawns and steps the flies of a level. Editor-built battle blocks hold formations whose flight
 * paths are the pool for every generated squadron. Each wave draws unused paths from that pool,
 * builds a randomized Squadron, stores it in autoSquadArray, and the Process methods tick every
 * stored squad and destroy it once finished. InitLevel spreads freeze clocks and time bugs over
 * the level, and ProcessRandomAuto releases them when their scheduled times pass. Start must run
 * first because it allocates the arrays every other method indexes. Path choice flows through the
 * shared BB/SEQ/SQUAD/FORM, currentSide and used-path tracker fields, and a tutorial state machine
 * and several ending sequences reuse the same squad machinery.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleList : MonoBehaviour
{
	/// <summary>
	/// Fixed-capacity block store; only the first battleblockCount slots are filled, and Start
	/// replaces whatever is assigned here with a fresh array of maxBattleBlocks empty slots.
	/// </summary>
	public BattleBlock[] battleblocks;
	public int maxBattleBlocks = 8;
	public int battleblockCount;
	/// <summary>
	/// Index of the block Process is running; it moves forward one step each time the current block
	/// reports finished, and equals battleblockCount once all are done.
	/// </summary>
	public int activeBattleBlock;
	public bool playGame;
	public bool showAllPaths;
	public BattleBlock tBlock;
	
	//autogeneration
	public bool isProcessingRandom;
	/// <summary>
	/// Indices of the most recently chosen path (block, sequence, squadron, formation).
	/// GetRandomPath, GetSpecificPath and ProcessRandom write them and then read them back to fetch
	/// the path or squadron, so they hold the last draw between calls.
	/// </summary>
	public int BB = 0;
	public int SEQ= 0;
	public int SQUAD= 0;
	public int FORM= 0;
	public GameControl gc;

	public int maxFreezeBugSquadrons = 10;
	public int maxTimeBugSquadrons = 10;
	public UnityScript.Lang.Array autoSquadFreezeBugArray;
	/// <summary>
	/// Time-bug squads live here rather than in autoSquadArray; every Process loop ticks them and
	/// ClearFlies destroys them all.
	/// </summary>
	public UnityScript.Lang.Array autoSquadTimeBugArray;
	public Squadron autoSquadFreezeBug;
	public Squadron autoSquadTimeBug;
	public bool isProcessingFreezeBug;
	public bool isProcessingTimeBug;
	public Squadron tSquadron;
	public Squadron autoSquad;
	/// <summary>
	/// Live generated squads in fixed slots; a new squad takes the first null slot and a finished
	/// squad's slot is set back to null, so gaps are normal and every loop must null-check.
	/// </summary>
	public Squadron[] autoSquadArray;
	public int numSquads;
	public int maxSquadrons = 30;
	public int debugSquadCount = 0;
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so with 3 and 6 a normal squad gets 3, 4 or 5
	/// formations.
	/// </summary>
	public int minPaths = 3;
	public int maxPaths = 6;
	public float minFlightSpeed = 6.0f;
	public float maxFlightSpeed = 10.0f;
	public float squadronSpeed = 4.0f;
	/// <summary>
	/// Same exclusive upper bound: with 1 and 2 each formation of a normal squad receives exactly
	/// one fly.
	/// </summary>
	public int minFlies = 1;
	public int maxFlies = 2;
	public int minStartDelay = 1;
	public int maxStartDelay = 1;
	public float startDelay;
	
	/// <summary>
	/// These percentages are read as consecutive bands on a 0–100 roll in CreateNormalSquad, in the
	/// order normal, strong, normalTwo, normalThree, fast, not in the order declared here.
	/// </summary>
	public float normalFlyPercent = 70f;
	public float normalFlyTwoPercent = 5f;
	public float normalFlyThreePercent = 20f;
	public float strongFlyPercent = 10f;
	public float fastFlyPercent = 14f;

	//track unique paths for each run
	public PathRecord[] pathList;
	/// <summary>
	/// Number of valid entries at the front of pathList; ResetUniquePathTracker sets it to 0 before
	/// each squad so paths are only kept unique within one squad.
	/// </summary>
	public int numPaths = 0;
	public int maxSquadPaths = 30;
	
	public GUITimeControl timer;
	/// <summary>
	/// Added to startDelay once per fly when flies are released one by one, so the nth fly of a
	/// squad waits n times this gap.
	/// </summary>
	public float startDelayGap = 0.2f;
	public bool oneSide = false;
	public bool leftSide = false;
	public bool rightSide = false;
	/// <summary>
	/// GetRandomPath filters by this field, which also takes 2 (straight), 3 (straight from the
	/// left) and 4 (straight from the right).
	/// </summary>
	public int currentSide = 0;//0 = left, 1 = right


	public int minFreezeBugs = 1;
	public int maxFreezeBugs = 4;
	private int currentFreezeBugs = 0;
	public int numFreezeBugs=0;//random number between min/max
	public float freezeBugInterval; //durationofgame/numFreezeBugs
	/// <summary>
	/// Working lower bound for the start-time draws; InitLevel resets it to defaultStartTime and
	/// raises it after every draw, so its value after InitLevel is a leftover.
	/// </summary>
	public float minStartTime = 5;
	public float maxStartTime;
	public float minTimeBetweenFreezeBugs = 5;
	/// <summary>
	/// Only the first numFreezeBugs entries are filled; the array has maxArraySize slots, so
	/// maxFreezeBugs and maxTimeBugs must not exceed maxArraySize.
	/// </summary>
	public float[] freezeBugStartTimes;
	/// <summary>
	/// One-based counter of the next pending clock; ProcessRandomAuto reads entry
	/// currentFreezeBug-1 and CreateFreezeClock advances it, and scheduling stops once it passes
	/// numFreezeBugs.
	/// </summary>
	public int currentFreezeBug=1;


	public int minTimeBugs = 1;
	public int maxTimeBugs = 4;
	private int currentTimeBugs=0;
	public int numTimeBugs=0;//random number between min/max
	public float timeBugInterval; //durationofgame/numTimeBugs
	public float minTimeBetweenTimeBugs = 5;
	public float[] timeBugStartTimes;
	public int currentTimeBug=1;
	public float defaultStartTime = 5.0f;
	public int maxArraySize = 10;

	//the combo spider
	public bool doComboSpider = false;
	public GameObject bonusBug;

//special levels
	public int sameFlyChance = 99;


		//temp displaying numflies left in text
	public exSpriteFont numFliesInWave;
	public exSpriteFont waveNumberDisplay;
	public exSpriteFont oneByOneDisplay;
	public exSpriteFont whichSideDisplay;
	public exSpriteFont allSameFlyDisplay;
	public exSpriteFont numFreezeInLevelDisplay;
	public exSpriteFont numTimeInLevelDisplay;
	
	/// <summary>
	/// Incremented by every call to CreateNormalSquad and CreateNormalSquadHappyEnding, and reset
	/// to 0 by InitLevel.
	/// </summary>
	public int waveNumber = 0;
	
	//freeze clock asset
	public GameObject freezeClock;

	//**main squad timer and frequency**
	public float squadTimer;
	/// <summary>
	/// Seconds between waves in ProcessRandomAuto; ResetSquadFrequency and IsHappyEndingFinished
	/// put it back to normalSquadFrequency, and the first ending changes it while it runs.
	/// </summary>
	public float squadFrequency = 0.1f;

	//***happy ending***
	public bool happyEndingFinished;
	/// <summary>
	/// Set once an ending sequence has started and cleared when it completes, so the ending methods
	/// can run their setup only on the first call.
	/// </summary>
	public bool happyEndingInit;

	public float normalSquadFrequency = 3.0f;
	public float happyEndingSquadFrequency = 0.2f;
	public float happyEndingTimer;
	public float happyEndingDuration = 3.0f;

	//happy ending bug assets
	public GameObject happyEndingBug;
	public GameObject happyEndingBugTwo;
	public GameObject happyEndingBugThree;
	public GameObject happyEndingBugFour;
	public GameObject happyEndingBugFive;
	/// <summary>
	/// Spawned at each of the two sides per shot, so one cannon shot with the default releases 20
	/// bugs.
	/// </summary>
	public int numBugsPerShot = 10;
	public float cannonShotIntervalDuration = 2.0f;
	public float cannonShotIntervalTimer;
	public int maxCannonShots = 3;
	public int numCannonShots;
	public bool finishedRandomAuto;
	/// <summary>
	/// While true, ProcessRandomAuto still resets its wave timer but creates no new squads; the
	/// second ending uses it to let the existing flies drain.
	/// </summary>
	public bool pauseSquadCreation;

	public GameObject happyEndingAnnounce;//this is its own game object now, just need a bool to say its been created
	public bool createdHappyEndingTitle;

	public AudioSource fuse;
	public AudioSource cannon;


	//new ending, spider for every fly
	public float happyEndingThreeDuration = 10.0f;
	public float happyEndingThreeTimer;
	public float happyEndingThreeNormalSquadFrequency;
	public float happyEndingThreeSquadFrequency = 0.1f;
	public bool happyEndingThreeSquadCreated;


	//if you go back to high number of flies on screen, high number of squads created
	public int minFliesToSpawnNextWave = 2;


	//TUTORIAL
	public bool tutorialInitialised;
	/// <summary>
	/// Set by CleanUpTutorial and only read through IsTutorialFinished.
	/// </summary>
	public bool tutorialFinished;
	public int singlePathNum = 1;
	public TutorialBoard tutorialBoard;
	public TutorialState tutorialState;

	public bool tutPaused;
	public GameObject tutorialHandOnePrefab;
	public GameObject tutorialHandTwoPrefab;
	public GameObject tutorialHandThreePrefab;
	
	public GameObject handOne;
	public GameObject handTwo;
	public GameObject handThree;
	
	
	public GameObject tutOneflyArrow;
	public GameObject tutNormalComboArrow;
	public GameObject tutColourComboArrow;
	public GameObject tutSpiderComboArrow;
	public GameObject tutTimeBugComboArrow;
	public GameObject tutFreezeClockArrow;
	
	/// <summary>
	/// Indexed by (int)TutorialState; InitialiseTutorial allocates it with TutorialState.MAX
	/// entries, so any state below MAX is a valid index.
	/// </summary>
	public bool[] tutStateCompleted;
	public float tutorialPauseTime = 1.2f;
	

	
	public TongueControl tc;
	public GameObject tutorialTitle;
	public GameObject tutorialDescription;
	public GameObject tutorialTips;
	
	public float tutorialEndTimer;
	public float tutorialEndDuration = 10.0f;
	
	public ObjectivesManager om;
	public AchievementManager am;
	public AudioManager audioMan;
	
	public SpeedClock clock;
	
	public GameObject touchToPlay;
	public Vector3 touchToPlayHiddenPos;
	public Vector3 touchToPlayVisiblePos;
	
	public HappyEnding happyEnding;
	
	public GameObject trackingFly;
	/// <summary>
	/// X position the tracked fly must reach before the normal-combo lesson pauses; the pause also
	/// needs x above -20.
	/// </summary>
	public float tutFlyPausePos;
	
	/// <summary>
	/// Lets the normal-combo lesson pause only once per launch: the pause clears it and
	/// LaunchNormalCombo sets it again.
	/// </summary>
	public bool allowPause = true;
		
	public bool enableSpiderParticles = true;

	public bool canProcess;

	
	/// <summary>
	/// Allocates every array the rest of the class indexes and hides the tutorial text, so nothing
	/// else may run before it. It also finds the tongue by the object name "Tongue", which must
	/// exist in the scene.
	/// </summary>
	public void Start()
	{
		battleblocks = new BattleBlock[maxBattleBlocks];

		tc = GameObject.Find("Tongue").GetComponent<TongueControl>();
		
		pathList = new PathRecord[maxSquadPaths];
		// Tracker entries are created up front so AddPath can write fields into existing records
		// instead of allocating.
		for(int i=0; i<pathList.Length; i++)
			pathList[i] = new PathRecord();
		
		autoSquadFreezeBugArray = new UnityScript.Lang.Array();
		autoSquadTimeBugArray = new UnityScript.Lang.Array();
		autoSquadArray = new Squadron[maxSquadrons];
		
		freezeBugStartTimes = new float[maxArraySize];
		timeBugStartTimes = new float[maxArraySize];

		tutorialTitle.active = false;
		tutorialDescription.active = false;
		tutorialTips.active = false;
	}	
	/// <summary>
	/// Only raises a flag; the spider appears the next time CreateNormalSquad runs, which calls
	/// CreateComboSpider.
	/// </summary>
	public void DoComboSpider()
	{
		doComboSpider = true;
	}

	/// <summary>
	/// Spawns the bonus spider above the play area and clears the pending flag, so one
	/// DoComboSpider call yields one spider.
	/// </summary>
	public void CreateComboSpider()
	{
		
		Quaternion outQuat = new Quaternion();
		outQuat.eulerAngles = new Vector3(0, 0, 260); // rotate 260 so it flies downwards rather than upwards
		
		GameObject node = (GameObject)Instantiate(bonusBug, new Vector3(0.0f, 34.56637f, 0.0f), outQuat);
		// The spider's trail follows enableSpiderParticles: disableTrail is the inverse of that
		// flag.
		if (enableSpiderParticles == true)
			(node.GetComponent(typeof(Rotate)) as Rotate).disableTrail = false;
		else
			(node.GetComponent(typeof(Rotate)) as Rotate).disableTrail = true;
		
		doComboSpider = false;
	}
	/// <summary>
	/// Same spawn as CreateComboSpider, slightly lower and switched into tutorial mode; it does not
	/// touch the particle setting.
	/// </summary>
	public void CreateTutorialComboSpider()
	{
		Quaternion outQuat = new Quaternion();
		outQuat.eulerAngles = new Vector3(0, 0, 260); // rotate 260 so it flies downwards rather than upwards
		
		GameObject node = (GameObject)Instantiate(bonusBug, new Vector3(0.0f, 32.16637f, 0.0f), outQuat);
		node.SendMessage("EnableTutorialMode");
		doComboSpider = false;
	}
	/// <summary>
	/// True only when every filled block reports finished; with no blocks the loop never runs and
	/// the result is true.
	/// </summary>
	public bool isFinished()
	{
		bool finished = true;
		for(int i=0; i<battleblockCount; i++)
		{
			if(battleblocks[i].isFinished()==false)
				finished = false;
		}
		return finished;
	}
	public void Process()
	{
		// After the last block finishes, the index reaches battleblockCount, which is one past
		// the filled slots.
		if(activeBattleBlock < battleblockCount && battleblocks[activeBattleBlock].isFinished()==true)
			activeBattleBlock++;
			
		// This stops processing once every block has finished.
		if(activeBattleBlock < battleblockCount)		
			battleblocks[activeBattleBlock].Process();
	}
	
	
	/// <summary>
	/// Clears live flies, then builds the start times for this level's freeze clocks and time bugs.
	/// Each bug gets a window: the usable length (level duration minus twice minStartTime) is split
	/// into equal intervals, and each draw's lower bound is pushed past the previous draw. A second
	/// pass then moves every time a quarter of the way toward 60.
	/// </summary>
	public void InitLevel()
	{
		waveNumber = 0;
		minStartTime = defaultStartTime;
		ClearFlies();
		//set number of freeze clock per level
		numFreezeBugs = Random.Range(minFreezeBugs, maxFreezeBugs+1);
		freezeBugInterval = ((GUITimeControl)GameObject.Find("__GUITimeControl").GetComponent(typeof(GUITimeControl))).levelDuration - (minStartTime*2.0f) ;
		freezeBugInterval /= numFreezeBugs;
		
		// Worked example with levelDuration 60, two clocks and the defaults: the interval is
		// (60-10)/2 = 25. For i=0 the draw lies in [5,30]; a draw of 12 gives 17 < 30, so the next
		// minimum becomes 30. For i=1 the draw lies in [30,55]; a draw of 40 gives 45 < 55, so the
		// minimum becomes 55.
		for(int i=0; i<numFreezeBugs; i++)
		{
			///generate a start time for each freeze bug
			maxStartTime = minTimeBetweenFreezeBugs+(freezeBugInterval*(i+1));
			
		 	freezeBugStartTimes[i] = Random.Range(minStartTime, maxStartTime);
			// Whichever of the interval end and the previous time plus the gap is later becomes
			// the next minimum, so consecutive bugs are at least minTimeBetweenFreezeBugs apart
			// and each later draw starts no earlier than the previous window's end.
			if(freezeBugStartTimes[i] + minTimeBetweenFreezeBugs < minTimeBetweenFreezeBugs+(freezeBugInterval * (i+1)))
				minStartTime = minTimeBetweenFreezeBugs+(freezeBugInterval*(i+1));	
			else
				minStartTime = freezeBugStartTimes[i] + minTimeBetweenFreezeBugs;
	
		}
		
		// Each time t becomes t + (60 - t) * 0.25; continuing the example, 12 becomes 24 and 40
		// becomes 45. Order is kept, but gaps shrink by a quarter.
		for(int i=0; i<numFreezeBugs; i++)
		{
			float tempTime = freezeBugStartTimes[i];
			float newNewTime = (60.0f - tempTime) * 0.25f;
			freezeBugStartTimes[i] = freezeBugStartTimes[i] + newNewTime;
		}
		
		
		// The schedule is read one-based from entry currentFreezeBug-1, so this restarts it at the
		// first entry.
		currentFreezeBug=1;

		///time bugs
		///reset minStartTime
		minStartTime = defaultStartTime;
		
		//set number of time bugs per level
		numTimeBugs = Random.Range(minTimeBugs, maxTimeBugs+1);
		timeBugInterval = ((GUITimeControl)GameObject.Find("__GUITimeControl").GetComponent(typeof(GUITimeControl))).levelDuration - (minStartTime*2.0f) ;
		timeBugInterval /= numTimeBugs;
		for(int i=0; i<numTimeBugs; i++)
		{
			///generate a start time for each time bug
			maxStartTime = minTimeBetweenTimeBugs+(timeBugInterval*(i+1));
		 	timeBugStartTimes[i] = Random.Range(minStartTime, maxStartTime);
			if(timeBugStartTimes[i] + minTimeBetweenTimeBugs < minTimeBetweenTimeBugs+(timeBugInterval * (i+1)))
				minStartTime = minTimeBetweenTimeBugs+(timeBugInterval*(i+1));	
			else
				minStartTime = timeBugStartTimes[i] + minTimeBetweenTimeBugs;
	
		}
		for(int i=0; i<numTimeBugs; i++)
		{
			float tempTime = timeBugStartTimes[i];
			float newNewTime = (60.0f - tempTime) * 0.25f;
			timeBugStartTimes[i] = timeBugStartTimes[i] + newNewTime;
		}
		
		
		
		currentTimeBug=1;
	}
	
	/// <summary>
	/// Reports a finished ending exactly once: a true result also clears the finished flag, resets
	/// the init flag and restores the normal wave frequency, so a second call returns false.
	/// </summary>
	public bool IsHappyEndingFinished()
	{
		if(happyEndingFinished == true)
		{
			happyEndingInit = false;
			squadFrequency = normalSquadFrequency;
			happyEndingFinished = false;
			
			return true;
		}
		return false;
	
	}
	
	public void ResetSquadFrequency()
	{
		squadFrequency = normalSquadFrequency;
	}	

	
	public bool IsTutorialFinished()
	{
		return tutorialFinished;
	}

	/// <summary>
	/// Called from outside when a lesson's goal is met; ProcessTutorial sees the flag on its next
	/// run and moves to the next state.
	/// </summary>
	public void TutorialStateCompleted(TutorialState _state)
	{
		tutStateCompleted[(int)_state] = true;
	}
	
	public TutorialState GetTutorialState()
	{
		return tutorialState;
	}


	///tutorial methods
	public void UnPauseTutorial()
	{
		tutPaused = false;
		DestroyHands();
		
		//continue on with spider movement
		GameObject[] combos = GameObject.FindGameObjectsWithTag("BonusBug");
		foreach(GameObject obj in combos)
			obj.SendMessage("Resume");
		
		//continue with freezeclock
		GameObject[] clocks = GameObject.FindGameObjectsWithTag("FreezeClock");
		foreach(GameObject clock in clocks)
			clock.SendMessage("UnPause");
	}
	
	public void PauseTutorial()
	{
		tutPaused = true;
	}
	
	/// <summary>
	/// Runs one step of the tutorial state machine each time it is called. InitialiseTutorial runs
	/// on the first call and the state starts at CatchNormalCombo. Lessons advance when
	/// tutStateCompleted has the flag for the current state; until then the lesson relaunches its
	/// flies whenever none are left and schedules Pause. The flow shown runs normal combo,
	/// instructions board, objectives, end transition, finished. Some cases yield WaitForSeconds,
	/// so the state change after the wait lands frames later. Squads are ticked at the end unless
	/// the lesson is paused.
	/// </summary>
	public IEnumerator ProcessTutorial(){
		if(tutorialInitialised == false)
		{
			InitialiseTutorial();
			tutorialInitialised = true;
		}		
		// The state is copied before the switch, so cases that change tutorialState only take
		// effect on the next call.
		TutorialState state = tutorialState;
		switch(state)
		{
			case TutorialState.CatchOneFly:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.CatchNormalCombo;
							(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Combo";//should display X2
							DestroyHands();
							tutPaused = false;
							
							// Leaves the switch right after changing state, so this call launches
							// nothing for the new lesson.
							break;
						}
						// A new fly is launched only when none are left and the lesson is not
						// paused, and Pause then stops play after tutorialPauseTime.
						if(NumFliesOnScreen() == 0 && tutPaused == false)
						{
							LaunchOneFly();
							StartCoroutine( Pause(tutorialPauseTime) );
						}
						break;
			case TutorialState.CatchNormalCombo:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.ShowInstructions;
							tutorialBoard.Show();
							DestroyHands();
							tutPaused = false;
							
							break;
						}
						// Flies are processed (at the bottom of this method) while the lesson
						// waits to pause; if tutPaused were set first they would never reach
						// tutFlyPausePos.
						if(NumFliesOnScreen() == 0 && tutPaused == false)
							LaunchNormalCombo();
						else if(tutPaused == false)
						{
							//get tongue to displace fly that triggers pause
							if(trackingFly == null && allowPause == true)
							{
								foreach(Squadron squad in autoSquadArray)
								{
									if(squad != null)
									{
										trackingFly = squad.GetFormation(0).GetFlies().GetFly(0).fly;
										break;
									}
								}
							}
							else if(trackingFly != null)
							{
								if(trackingFly.transform.position.x <= tutFlyPausePos)//need to process flies otherwise they dont move
								{
									// The x > -20 check means the pause fires only while the fly
									// is still inside that bound, not once it has passed further
									// left.
									if(trackingFly.transform.position.x > -20)
									{
										if(allowPause == true)
										{
											tutPaused = true;
											allowPause = false;
											trackingFly = null;
											
											if(handOne==null)
												handOne = (GameObject)Instantiate(tutorialHandOnePrefab);
										}
									}
								}
							}
						}
						break;
			case TutorialState.ShowInstructions:
						// Any touch advances; the wait lets the touch-to-play tween play before
						// the state moves on.
						if(Input.touchCount>0)
						{
							tutorialBoard.Hide();
							gc.ShowObjectivesAtPauseMenu();
							iTween.MoveTo(touchToPlay, iTween.Hash("position", touchToPlayVisiblePos, "time", 0.2f));
							yield return (new WaitForSeconds(0.5f));
							tutorialState = TutorialState.ShowObjectives;
						}
						break;
			case TutorialState.ShowObjectives:
						if(Input.touchCount>0)
						{
							gc.HideObjectivesAtEndGame();
							tutorialState = TutorialState.EndTransition;
							iTween.MoveTo(touchToPlay, iTween.Hash("position", touchToPlayHiddenPos, "time", 0.2f));
						}
						break;
			case TutorialState.CatchColourCombo:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.EndTransition;
							DestroyHands();
							
							tutPaused = false;
							
							break;
						}
						if(NumFliesOnScreen() == 0 && tutPaused == false)
						{
							LaunchColourCombo();
							StartCoroutine( Pause(tutorialPauseTime) );
						}
						break;
			case TutorialState.CatchSpiderCombo:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.CatchTimeBug;
							(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Time Bonus";
							(tutorialTips.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Eating this bug when electric\nshield is off adds 5 seconds";
							DestroyHands();
							tutPaused = false;
							
							break;
						}
						if(NumFliesOnScreen() == 0 && tutPaused == false)
						{
							LaunchSpiderCombo();
							StartCoroutine( Pause(tutorialPauseTime) );
						}
						break;
			case TutorialState.CatchTimeBug:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.CatchFreezeClock;
							(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Lazy Clock";
							(tutorialTips.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Catch the clock to slow the\n world and stop time for a little bit";
							
							gc.ShowTutorialTimer(tutorialEndDuration);
							
							DestroyHands();
							tutPaused = false;
							
							break;
						}
						// Counts Bug-tagged objects as well as flies, since the time bug launched
						// here is not counted by NumFliesOnScreen.
						if(NumAllFliesOnScreen() == 0 && tutPaused == false)
						{
							LaunchTimeBug();
							// Time bugs get twice the usual delay before the lesson pauses.
							StartCoroutine( Pause(tutorialPauseTime*2) );
						}
						break;
			case TutorialState.CatchFreezeClock:
						if(tutStateCompleted[(int)tutorialState] == true)
						{
							tutorialState = TutorialState.EndTransition;
							DestroyHands();
							tutPaused = false;
							
							break;
						}
						// The lesson resets by counting FreezeClock-tagged objects instead of
						// flies, so a new clock appears only once the old one is gone.
						if(NumFreezeClocks() == 0 && tutPaused == false)
						{
							CreateTutorialFreezeClock();
							StartCoroutine( Pause(tutorialPauseTime) );
						}
						break;
			case TutorialState.EndTransition:
						// Moves the title to the completion position before changing its text;
						// CleanUpTutorial moves it back to the height InitialiseTutorial uses.
						float newHide = 18.74602f;
						Vector3 posHide = tutorialTitle.transform.position;
						posHide.y = newHide;
						tutorialTitle.transform.position = posHide;
						
						(tutorialTitle.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "TUTORIAL COMPLETE";
						(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Show Time!!!";
						(tutorialTips.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "";
						
						InitTutorialEnding();
						yield return (new WaitForSeconds(2));
						tutorialState = TutorialState.TutorialFinished;
						break;
			case TutorialState.TutorialFinished:
						if(tutorialFinished == false)
							CleanUpTutorial();
						break;
			default:
						break;
				
		}
		
		

		// Squads are only ticked while unpaused, which freezes the flies in place during a pause.
		if(	 tutPaused == false)
			ProcessTutorialFlies();

	
	}	
	
	
	/// <summary>
	/// Ends tutorial mode on the tongue and game control, puts the title back at its shown height
	/// and hides it, re-enables objectives and achievements, and restores normal time scale and
	/// audio pitch. It sets tutorialFinished, so the TutorialFinished case does not call it again.
	/// </summary>
	public void CleanUpTutorial()
	{
		tc.DisableTutorialMode();
		gc.DisableTutorial();
		
		float newHide = 27.2508f;
		Vector3 posHide = tutorialTitle.transform.position;
		posHide.y = newHide;
		tutorialTitle.transform.position = posHide;
		
		// Clearing this makes the next ProcessTutorial call run InitialiseTutorial again.
		tutorialInitialised = false;
		
		tutorialTitle.active = false;
		tutorialDescription.active = false;
		tutorialTips.active = false;
		
		tutorialFinished = true;
		
		
		EnableObjectivesAndAchievements();
		Time.timeScale = 1.0f;
		audioMan.SetInGamePitch(1.0f);
		
		DestroyHands();
	}
	
	/// <summary>
	/// Creates any missing hand and points every arrow field at one of the three hands, so several
	/// arrows share one object. Renderers start disabled.
	/// </summary>
	public void CreateHands()
	{
		if(handOne == null)		
			handOne = (GameObject)Instantiate(tutorialHandOnePrefab);
		if(handTwo == null)
			handTwo = (GameObject)Instantiate(tutorialHandTwoPrefab);
		if(handThree == null)
			handThree = (GameObject)Instantiate(tutorialHandThreePrefab);
	
		tutOneflyArrow = handOne;
		tutNormalComboArrow = handOne;
		tutColourComboArrow = handTwo;
		tutSpiderComboArrow = handTwo;
		tutTimeBugComboArrow = handThree;
		tutFreezeClockArrow = handOne;	
	
		//force them to be offscreen (off the atlas)
		handOne.renderer.enabled = false;
		handTwo.renderer.enabled = false;
		handThree.renderer.enabled = false;
	}
	
	/// <summary>
	/// Destroyed hands compare equal to null under Unity's object rules, so the null checks in
	/// Pause and CreateHands recreate them later.
	/// </summary>
	public void DestroyHands()
	{
		if(handOne != null)
			Destroy(handOne);
		if(handTwo != null)
			Destroy(handTwo);
		if(handThree != null)
			Destroy(handThree);	
	}
	
	public void InitTutorialEnding()
	{
		tutorialEndTimer = 0;
	}
	
	/// <summary>
	/// After the delay it pauses the lesson and shows the hand that matches the lesson. The state
	/// is read after the wait, so if the lesson changed meanwhile the hand matches the new state.
	/// </summary>
	public IEnumerator Pause(float _time)
	{
		yield return (new WaitForSeconds(_time));
		tutPaused = true;
		
		//load appropriate hand related to what we are looking to catch
		TutorialState state = tutorialState;
		switch(state)
		{
			case TutorialState.CatchOneFly:
						if(handOne==null)
							handOne = (GameObject)Instantiate(tutorialHandOnePrefab);
						break;
			case TutorialState.CatchNormalCombo:
						if(handOne==null)
							handOne = (GameObject)Instantiate(tutorialHandOnePrefab);
						break;
			case TutorialState.CatchColourCombo:
						if(handTwo==null)
							handTwo = (GameObject)Instantiate(tutorialHandTwoPrefab);
						break;
			case TutorialState.CatchSpiderCombo:
						if(handTwo==null)
							handTwo = (GameObject)Instantiate(tutorialHandTwoPrefab);
						break;
			case TutorialState.CatchTimeBug:						
						if(handThree==null)
							handThree = (GameObject)Instantiate(tutorialHandThreePrefab);
						break;
			case TutorialState.CatchFreezeClock:									
						if(handOne==null)
							handOne = (GameObject)Instantiate(tutorialHandOnePrefab);
						break;
		}
	}
	
	/// <summary>
	/// Launches a single straight-path normal fly along formation singlePathNum of the first
	/// block's first squadron, coming from the right.
	/// </summary>
	public void LaunchOneFly()
	{

		int[] path = new int[1];
		path[0] = singlePathNum;
	
		//create the squadron
		CreateCustomSquadron(false, 1, path, true, true, "normal", 1);//create just one
	}
	
	/// <summary>
	/// Three flies on formations 4, 5 and 6 of the first squadron, released one after another (0.2
	/// s, 0.4 s, 0.6 s) with types alternating normal, normaltwo, normal. allowPause is set again
	/// so this launch can pause once.
	/// </summary>
	public void LaunchNormalCombo()
	{
		
		int[] path = new int[3];
		path[0] = 4;
		path[1] = 5;
		path[2] = 6;
	
		CreateCustomSquadron(true, 1, path, true, false, string.Empty, 3);
		allowPause = true;
	}
	/// <summary>
	/// Three normal flies on formations 1, 4 and 5, each with a 0.2 s delay.
	/// </summary>
	public void LaunchColourCombo()
	{
	
		int[] path = new int[3];
		path[0] = 1;
		path[1] = 4;
		path[2] = 5;
	
		CreateCustomSquadron(false, 1, path, true, true, "normal", 3);
	}
	/// <summary>
	/// Same paths as the normal combo but released together, with a tutorial spider launched at the
	/// same time.
	/// </summary>
	public void LaunchSpiderCombo()
	{
	
		int[] path = new int[3];
		path[0] = 4;
		path[1] = 5;
		path[2] = 6;
	
		CreateCustomSquadron(false, 1, path, true, false, string.Empty, 3);
		CreateTutorialComboSpider();
	}	
	/// <summary>
	/// One "bad" fly on the single tutorial path, the type used for time bugs elsewhere.
	/// </summary>
	public void LaunchTimeBug()
	{
	
		int[] path = new int[1];
		path[0] = singlePathNum;
	
		CreateCustomSquadron(false, 1, path, true, true, "bad", 1);
	}	
	
	
	/// <summary>
	/// Builds one tutorial squad with _numFlies formations of one fly each. Side 0 and 1 fix the
	/// side and 2 alternates sides. Paths come from _pathNum[i] when given, so _pathNum needs at
	/// least _numFlies entries; without it they are drawn at random. The squad goes into the first
	/// free slot of autoSquadArray, where the normal processing loops pick it up.
	/// </summary>
	public void CreateCustomSquadron(bool _oneByOne, int _side, int[] _pathNum, bool _straightPath, bool _allSameFlyType, string _sameName, int _numFlies)
	{
		
		bool one_by_one_as_they_come = _oneByOne;
		
		//whichside
		if(_side == 0)//0=left, 1=right, 2=both
		{
			oneSide = true;
			leftSide = true;
			rightSide = false;
		}
		if(_side == 1)
		{
			oneSide = true;
			leftSide = false;
			rightSide = true;
		}
		if(_side == 2)
		{
			oneSide = false;			
			leftSide = false;
			rightSide = false;
			currentSide = 0;
		}
		
		// A straight path offsets the side code by 3, moving the request from left or right (0, 1)
		// to straight-left or straight-right (3, 4) in GetRandomPath's codes.
		int forComparison = 0;
		if(_straightPath == true)
			forComparison = 3;
		
		
		
		
		///fly types 
		bool allsameflytype = _allSameFlyType;
		string sameName = _sameName;
		int randSame;
		string oldSameName = string.Empty;
		

		// With no name given, a same-type request rolls one of five types with 20% each, for
		// example a roll of 47 gives normalthree.
		if(allsameflytype == true && sameName == string.Empty)
		{
			randSame = Random.Range(0,100);
			if(randSame < 20)
				sameName = "normal";
			else if(randSame >= 20 && randSame < 40)
				sameName = "normaltwo";
			else if(randSame >= 40 && randSame < 60)
				sameName = "normalthree";
			else if(randSame >= 60 && randSame < 80)
				sameName = "fast";
			else
				sameName = "shield";
		}	
		
		
		//createSquad
		autoSquad= (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
		autoSquad.name = "TutorialSquad " + debugSquadCount;
		
		// One formation per fly, so each fly follows its own path.
		int numberOfPaths = _numFlies;
		// Clearing the tracker lets this squad reuse paths taken by earlier squads while keeping
		// its own paths distinct.
		ResetUniquePathTracker();
		FlightPath path=null;
		for(int i=0; i<numberOfPaths;i++)
		{
			autoSquad.AddFormationEx();
			//do the left right setup code here
			if(!oneSide)///random input
			{
				if(_pathNum == null)
				{
					///random input, if nothing specified
					currentSide += forComparison;//3 = stright paths else random incoming
					path = GetRandomPath(currentSide+forComparison);
				}
				else
				{
					path = GetSpecificPath(_pathNum[i]);
				}
				if(currentSide == 0)
					currentSide = 1;
				else
					currentSide = 0;
			}
			
			
			if(leftSide == true)
			{
				if(_pathNum == null)
				{
					currentSide = 0 + forComparison;
					path = GetRandomPath(0+forComparison);
				}
				else
				{
					path = GetSpecificPath(_pathNum[i]);
				}
			}
			else if(rightSide == true)
			{	
				if(_pathNum == null)
				{
					currentSide = 1 + forComparison;
					path = GetRandomPath(1+forComparison);
				}
				else
				{
					path = GetSpecificPath(_pathNum[i]);
				}
			}
			
			path.name = "TutorialSquad Path" + debugSquadCount;
			autoSquad.GetFormation(i).AddPath(path);
			autoSquad.GetFormation(i).flightSpeed = Random.Range(minFlightSpeed,maxFlightSpeed);
			autoSquad.GetFormation(i).squadronSpeed = squadronSpeed;
			autoSquad.GetFormation(i).name = "TutorialSquad Formation" + debugSquadCount;
			
			//Create flies
			int numberOfFlyTypes = 1;
			for(int j=0; j<numberOfFlyTypes;j++)
			{
				string fltype = null;

				if(allsameflytype == true)
					fltype = sameName;
				else
				{
					// Without a shared type the flies alternate normal, normaltwo, normal across
					// formations, since oldSameName carries over from one formation to the next.
					if(oldSameName == string.Empty)
					{
						fltype = "normal";
						oldSameName = "normal";
					}
					else if(oldSameName == "normal")
					{
						fltype = "normaltwo";
						oldSameName = "normaltwo";
					}
					else if (oldSameName == "normaltwo")
					{
						fltype = "normal";
						oldSameName = "normal";
					}

				}

				
				// One-by-one release adds startDelayGap per fly, so three flies get 0.2, 0.4 and
				// 0.6 s; otherwise every fly gets 0.2 s, or 0 under slowed time.
				if(one_by_one_as_they_come == true)
					startDelay += startDelayGap;
				else
				{
					if(Time.timeScale < 1.0f)
						startDelay = 0;//slow time puts flies too far apart, remove delay in this instance
					else
						startDelay = 0.2f;
				}

				autoSquad.GetFormation(i).AddFly(fltype, startDelay);
				autoSquad.GetFormation(i).EnableTutorialMode();
				
			}
		}
		// startDelay is a field, so it must be cleared or the next squad's one-by-one delays would
		// continue from here.
		startDelay = 0;//reset for next squad
		debugSquadCount++;
		// Reset is called after every formation, path and fly has been added.
		autoSquad.Reset();
		

		//find a spot for it
		for(int i=0; i<autoSquadArray.GetLength (0); i++)
		{
			if(autoSquadArray[i]== null)
			{
				autoSquadArray[i] = autoSquad;
				break;
				
			}
		}

	}
	
	public void TurnOnTutorialTitle()
	{
		tutorialTitle.active = true;
		tutorialDescription.active = true;
		tutorialTips.active = true;
	}
	
	public void TurnOffTutorialTitle()
	{
		tutorialTitle.active = false;
		tutorialDescription.active = false;
		tutorialTips.active = false;
	}
	
	public void SetTutorialDescriptionText(string _text)
	{
		(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = _text;
	}		
	
	/// <summary>
	/// Puts the title on screen and sets its text, sets the level timer to 10 and deactivates it,
	/// starts at CatchNormalCombo, lowers the description, turns off objectives and achievements,
	/// hides touch-to-play, switches the tongue to tutorial mode and clears all completion flags.
	/// </summary>
	public void InitialiseTutorial()
	{
		//set the title
		float newShowing = 27.2508f;//visible
		Vector3 pos = tutorialTitle.transform.position;
		pos.y = newShowing;
		tutorialTitle.transform.position = pos;
		
		
		(tutorialTitle.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "TUTORIAL";
		(tutorialDescription.GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "Combo";
		//set where it should start in levels
		gc.levelTimer.levelTimer = 10;
		gc.levelTimer.setTime(10);
		gc.levelTimer.setActive(false);
		
		
		//set state to first part of tutorial
		tutorialState = TutorialState.CatchNormalCombo;
		
		///lower the description so it doesnt interfere with trailer being up
		float newLowerHeight = 13.5f;
		Vector3 posD = tutorialDescription.transform.position;
		posD.y = newLowerHeight;
		tutorialDescription.transform.position = posD;
		
		//disable making objectives and achievements
		DisableObjectivesAndAchievements();
		
		//hide the touch to play
		iTween.MoveTo(touchToPlay, iTween.Hash("position", touchToPlayHiddenPos, "time", 0.2f));
		
		
		//enable the tutorial tongue
		tc.EnableTutorialMode();
		
		tutorialTitle.active = true;
		tutorialDescription.active = true;
		tutorialTips.active = true;
		
		// One entry for every TutorialState value used as an index.
		if(tutStateCompleted == null)
			tutStateCompleted = new bool[(int)TutorialState.MAX];
		
		// Cleared even when the array already exists, so a rerun of the tutorial starts with no
		// lesson marked complete.
		for(int i=0; i<tutStateCompleted.Length; i++)
			tutStateCompleted[i] = false;
		
	
	}
	
	public void DisableObjectivesAndAchievements()
	{
		om.SetTutorialMode(true);
		am.SetTutorialMode(true);
	}
	public void EnableObjectivesAndAchievements()
	{		
		om.SetTutorialMode(false);
		am.SetTutorialMode(false);
	}
	

	
	/// <summary>
	/// Same squad tick as ProcessRandomAuto without releasing waves or scheduled bugs, so during
	/// the tutorial only squads launched by the lessons move.
	/// </summary>
	public void ProcessTutorialFlies()
	{
		//Time bugs this level, store the squadron, process freeze squads and remove from array if finished
		UnityScript.Lang.Array finished = new UnityScript.Lang.Array(); 
		// Enumeration collects finished squads in a separate list; destroying them happens after
		// the loop.
		foreach(Squadron freeze in autoSquadTimeBugArray)
		{
			if(freeze.isFinished() == false)
				freeze.Process();
			else
				finished.Add(freeze);
		}
		
		autoSquadTimeBugArray.Remove(finished);//removes found ones
		//take finished ones and process them one last time, then destroy their gameobject
		foreach(Squadron freeze in finished)
		{
			if(freeze != null)
			{
				freeze.Reset();
				Destroy(freeze.gameObject);
			}
		}
		
		finished.Clear();//reset the unityscript.lang array	
		finished = null;
		
		
		// Unfinished squads are processed; finished ones are reset, destroyed and their slot set
		// to null so a later squad can reuse it.
		for(int i=0; i<autoSquadArray.Length; i++)
		{
			if(autoSquadArray[i]!=null)
			{
				if(autoSquadArray[i].isFinished() == false)
					autoSquadArray[i].Process();
				else
				{			
					autoSquadArray[i].Reset();
					Destroy(autoSquadArray[i].gameObject);
					autoSquadArray[i] = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the third ending runs from here.
	/// </summary>
	public void ProcessHappyEnding()
	{
		ProcessHappyEndingThree();
	}
	/// <summary>
	/// Runs waves at happyEndingSquadFrequency for happyEndingDuration seconds, then flags the end.
	/// With the defaults the threshold happyEndingDuration-4 is -1, so squadFrequency is set to 10
	/// on the first frame.
	/// </summary>
	public void ProcessHappyEndingOne() //ORIGINAL ENDING
	{
		if(!happyEndingInit)
		{
			happyEndingTimer = 0;
			happyEndingFinished = false;
			
			squadFrequency = happyEndingSquadFrequency;
			
			happyEndingInit = true;
		}
		
		happyEndingTimer += Time.deltaTime;
		
		if(happyEndingTimer < happyEndingDuration)
		{
			if(happyEndingTimer > (happyEndingDuration-4) )
				squadFrequency = 10.0f;
			
			ProcessRandomAuto();
		}
		else
		{
			happyEndingFinished = true;
			happyEndingInit = false;
		}
	}
	
	/// <summary>
	/// Lets existing flies drain with squad creation paused, then fires maxCannonShots volleys of
	/// ending bugs. It finishes once the last shot is fired and no flies remain. The fuse plays
	/// while neither sound plays and stops while the cannon does.
	/// </summary>
	public void ProcessHappyEndingTwo() //SECOND HAPPY ENDING
	{
		if(!happyEndingInit)
		{
			happyEndingFinished = false;
			happyEndingInit = true;
			numCannonShots = 0;
			cannonShotIntervalTimer = 0;
			finishedRandomAuto = false;
			pauseSquadCreation = true;
			
			createdHappyEndingTitle = false;
		}
		
		// Once the flies run out, finishedRandomAuto latches, so the ending never goes back to
		// processing squads even if new flies appear.
		if(NumAllFliesOnScreen() > 0  && finishedRandomAuto == false)
		{
			ProcessRandomAuto();
		}
		else
		{
			finishedRandomAuto = true;
			if (createdHappyEndingTitle == false)
			{
				createdHappyEndingTitle = true;
			}
			
			//uses audio sources rather than clips so the looping fuse does not overlap itself
			if(fuse.isPlaying == false && cannon.isPlaying == false)
				fuse.Play();
			else if(cannon.isPlaying == true)
				fuse.Stop();
			
			cannonShotIntervalTimer += Time.deltaTime;
			// Forcing the timer past the interval fires the first shot on the same frame the drain
			// ends; later shots come every cannonShotIntervalDuration seconds.
			if(numCannonShots == 0)
				cannonShotIntervalTimer = cannonShotIntervalDuration+1.0f;
			
			if(cannonShotIntervalTimer > cannonShotIntervalDuration && numCannonShots < maxCannonShots)
			{
				cannonShotIntervalTimer = 0;
				
				//create happy ending bugs from a random start point on each side
				for(int count=0; count<2; count++)
				{
					// count 0 picks one of three heights on the left edge (x = -25) and count 1
					// one of three on the right (x = 25).
					int rand = 0;
					Vector3 startPos = Vector3.zero;
					if(count == 0)
					{
						rand = Random.Range(0,3);
						switch(rand)
						{
							case 0:
									startPos = new Vector3(-25.0f,-20.0f);
									break;
							case 1:
									startPos = new Vector3(-25.0f,0);
									break;
							case 2:
									startPos = new Vector3(-25.0f, 20.0f);
									break;
						}
					}
					else
					{
						rand = Random.Range(0,3);
						switch(rand)
						{
							case 0:
									startPos = new Vector3(25.0f,-20.0f);
									break;
							case 1:
									startPos = new Vector3(25.0f,0);
									break;
							case 2:
									startPos = new Vector3(25.0f, 20.0f);
									break;
						}
					}
					
					GameObject node = null;
					for(int i=0; i<numBugsPerShot; i++)
					{
						// Each bug picks one of the five prefabs, is created at (50, 50) and then
						// sent its real start point through the StartPos message.
						int bugN = Random.Range(0, 5);
						switch(bugN)
						{
							case 0:
									node = (GameObject)Instantiate(happyEndingBug, new Vector3(50.0f,50.0f,0.0f), Quaternion.identity);
									break;
							case 1:
									node = (GameObject)Instantiate(happyEndingBugTwo, new Vector3(50.0f,50.0f,0.0f), Quaternion.identity);
									break;
							case 2:
									node = (GameObject)Instantiate(happyEndingBugThree, new Vector3(50.0f,50.0f,0.0f), Quaternion.identity);
									break;
							case 3:
									node = (GameObject)Instantiate(happyEndingBugFour, new Vector3(50.0f,50.0f,0.0f), Quaternion.identity);
									break;
							case 4:
									node = (GameObject)Instantiate(happyEndingBugFive, new Vector3(50.0f,50.0f,0.0f), Quaternion.identity);
									break;
						}
						node.SendMessage("StartPos", startPos);
					}
				}
				cannon.Play();
				numCannonShots++;
			}
			else
			{
				//we've finished the cannon shots, stop fuse sound, and allow previous wave to all die out, then finish happy ending
				if(numCannonShots >= maxCannonShots && fuse.isPlaying == true)
					fuse.Stop();
					
				if(numCannonShots >= maxCannonShots && NumFliesOnScreen() == 0)
				{
					happyEndingFinished = true;
					happyEndingInit = false;
					finishedRandomAuto = false;
					pauseSquadCreation = false;
					createdHappyEndingTitle = false;
				}
			}
		}
	
	}
	
	
	/// <summary>
	/// Waits until at most three flies or bugs are left, then launches one large straight-path
	/// squad and starts the happy-ending effect. It finishes once every slot in autoSquadArray is
	/// empty again, so it counts all squads, including the ones there before the ending.
	/// </summary>
	public void ProcessHappyEndingThree()
	{
		if(!happyEndingInit)
		{
			// Reset on every call until the ending starts, and not read afterwards by this method.
			happyEndingTimer = 0;
			happyEndingFinished = false;
			
			if(NumAllFliesOnScreen() <= 3)
			{
				happyEndingInit = true;
				CreateNormalSquadHappyEnding();
				happyEnding.DoHappyEnding(new Vector3(0,0,0));
			}
		}
	
		// Existing squads keep moving both before and after the ending starts.
		ProcessRandomAutoHappyEnding();
	
		if(happyEndingInit == true)
		{
			bool squadsFinished = true;
			foreach(Squadron squad in autoSquadArray)
			{
				if(squad!=null)
					squadsFinished = false;
			}
			
			if(squadsFinished == true)
			{
				happyEndingFinished = true;
				happyEndingInit = false;
			}
		}
	}	
	
	
	///***********************NORMAL AUTO*****************///
	
	public void CreateFreezeClock()
	{
		GameObject newClock = (GameObject)Instantiate(freezeClock, transform.position, Quaternion.identity);
		newClock.name = "FreezeClock";
		newClock.tag = "FreezeClock";
		currentFreezeBug++;
	}
	
	
	/// <summary>
	/// Same as CreateFreezeClock with tutorial mode switched on; the tutorial also advances the
	/// level schedule index.
	/// </summary>
	public void CreateTutorialFreezeClock()
	{
		GameObject newClock = (GameObject)Instantiate(freezeClock, transform.position, Quaternion.identity);
		newClock.name = "FreezeClock";
		newClock.tag = "FreezeClock";
		newClock.SendMessage("EnableTutorialMode");
		currentFreezeBug++;
	}
	
	
	/// <summary>
	/// Ticks and cleans up existing squads only, so no new waves or scheduled bugs appear once the
	/// game is ending.
	/// </summary>
	public void ProcessEndGame()
	{
		UnityScript.Lang.Array finished = new UnityScript.Lang.Array();
		foreach(Squadron freeze in autoSquadTimeBugArray)
		{
			if(freeze.isFinished() == false)
				freeze.Process();
			else
				finished.Add(freeze);
		}
		autoSquadTimeBugArray.Remove(finished);
		foreach(Squadron freeze in finished)
		{
			if(freeze != null)
			{
				freeze.Reset();
				Destroy(freeze.gameObject);
			}
		}
		finished.Clear();
		finished = null;
		
		for(int i=0; i<autoSquadArray.GetLength(0); i++)
		{
			if(autoSquadArray[i]!=null)
			{
				if(autoSquadArray[i].isFinished() == false)
					autoSquadArray[i].Process();
				else
				{			
					autoSquadArray[i].Reset();
					Destroy(autoSquadArray[i].gameObject);
					autoSquadArray[i] = null;
				}
			}
		}
	}
	
	
	
	///instead of processing BB[SEQ] etc, process random auto instead, doesnt need to check if blocks are full
	public void ProcessRandomAuto()
	{
		// The difference levelDuration - levelTimer is compared with the scheduled times, with at
		// most one clock released per call.
		if(currentFreezeBug <= numFreezeBugs)
		{
			if(timer.levelDuration-timer.levelTimer > freezeBugStartTimes[currentFreezeBug-1])
				CreateFreezeClock();
		}

		
		if(currentTimeBug <= numTimeBugs)
		{
			// The time-bug index is advanced here, while the freeze index is advanced inside
			// CreateFreezeClock.
			if(timer.levelDuration-timer.levelTimer > timeBugStartTimes[currentTimeBug-1])
			{
				CreateTimeBugSquad();
				currentTimeBug++;
			}
		}
		
		squadTimer += Time.deltaTime;
		// A new wave starts when the timer exceeds squadFrequency, or early while the level timer
		// is positive and at most minFliesToSpawnNextWave flies remain. With the default 2 and one
		// fly left, a wave spawns at once, and this repeats each call until the count rises above
		// 2.
		if(squadTimer > squadFrequency || ( NumFliesOnScreen()<=minFliesToSpawnNextWave && timer.levelTimer > 0 ) )// if have less than X on screen, go for next level anyway
		{
			if(pauseSquadCreation == false)
				CreateNormalSquad();
			
			// The timer and the one-by-one delay are cleared even when squad creation is paused.
			squadTimer = 0;
			startDelay=0;//new wave, new startdelay
		}


		//Time bugs this level, store the squadron, process freeze squads and remove from array if finished
		UnityScript.Lang.Array finished = new UnityScript.Lang.Array();
		foreach(Squadron freeze in autoSquadTimeBugArray)
		{
			if(freeze.isFinished() == false)
				freeze.Process();
			else
				finished.Add(freeze);
		}
		autoSquadTimeBugArray.Remove(finished);//removes found ones
		//take finished ones and process them one last time, then destroy their gameobject
		foreach(Squadron freeze in finished)
		{
			if(freeze != null)
			{
				freeze.Reset();
				Destroy(freeze.gameObject);
			}
		}
		finished.Clear();//reset the unityscript.lang array
		finished = null;
		
		
		for(int i=0; i<autoSquadArray.GetLength(0); i++)
		{
			if(autoSquadArray[i]!=null)
			{
				if(autoSquadArray[i].isFinished() == false)
					autoSquadArray[i].Process();
				else
				{			
					autoSquadArray[i].Reset();
					Destroy(autoSquadArray[i].gameObject);
					autoSquadArray[i] = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Same squad tick as ProcessEndGame; the third ending uses it so its big squad and existing
	/// squads keep moving without new waves.
	/// </summary>
	public void ProcessRandomAutoHappyEnding()
	{
		//Time bugs this level, store the squadron, process freeze squads and remove from array if finished
		UnityScript.Lang.Array finished = new UnityScript.Lang.Array(); 
		foreach(Squadron freeze in autoSquadTimeBugArray)
		{
			if(freeze.isFinished() == false)
				freeze.Process();
			else
				finished.Add(freeze);
		}
		
		autoSquadTimeBugArray.Remove(finished);//removes found ones
		//take finished ones and process them one last time, then destroy their gameobject
		foreach(Squadron freeze in finished)
		{
			if(freeze != null)
			{
				freeze.Reset();
				Destroy(freeze.gameObject);
			}
		}
		
		finished.Clear();//reset the unityscript.lang array	
		finished = null;
		
		
		for(int i=0; i<autoSquadArray.GetLength(0); i++)
		{
			if(autoSquadArray[i]!=null)
			{
				if(autoSquadArray[i].isFinished() == false)
					autoSquadArray[i].Process();
				else
				{			
					autoSquadArray[i].Reset();
					Destroy(autoSquadArray[i].gameObject);
					autoSquadArray[i] = null;
				}
			}
		}
	}
	
	public void SetSameFlyComboChance(int _chance)
	{
		sameFlyChance = _chance;
	}
	
	/// <summary>
	/// Builds one random wave squad. A pending combo spider is spawned first, then the squad picks
	/// its side mode, fly types and 3–5 paths, and goes into the first free slot of autoSquadArray.
	/// </summary>
	public void CreateNormalSquad()
	{
		++waveNumber;
		
		bool always_by_minStartDelay=false;
		if(doComboSpider == true)
			CreateComboSpider();
			
		// Half of the waves release their flies one after another with growing delays; the rest
		// release them almost together.
		if(Random.value < 0.5f)
			always_by_minStartDelay = true;
		
		// Rolls 0–32 of 100 (33%) choose a single side, split evenly between left and right;
		// otherwise paths alternate sides starting from the left.
		if( Random.Range(0,100) < 33)
		{
			oneSide = true;
			if( Random.Range(0,100) < 50)
			{
				leftSide = true;
				rightSide = false;
			}
			else
			{
				leftSide = false;
				rightSide = true;
			}
		}
		else
		{
			oneSide = false;			
			leftSide = false;
			rightSide = false;
			currentSide = 0;
		}
		
		///flies
		bool allsameflytype = false;
		
		// With the default sameFlyChance of 99 nearly every two-sided wave uses one fly type, and
		// one-sided waves never do.
		if(Random.Range(0,100) < sameFlyChance && oneSide == false)
			allsameflytype = true;
		
		string sameName = string.Empty;
		if(allsameflytype == true)
		{
			int randSame = Random.Range(0,100);
			if(randSame < 20)
				sameName = "normal";
			else if(randSame >= 20 && randSame < 40)
				sameName = "normaltwo";
			else if(randSame >= 40 && randSame < 60)
				sameName = "normalthree";
			else if(randSame >= 60 && randSame < 80)
				sameName = "fast";
			else
				sameName = "shield";
		}		
				
		//createSquad
		autoSquad= (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
		autoSquad.name = "AutoSquad " + debugSquadCount;
		
		// ResetUniquePathTracker clears the tracker first, so a squad can reuse paths from earlier
		// squads but not its own.
		int numberOfPaths = Random.Range(minPaths, maxPaths);
		ResetUniquePathTracker();
		FlightPath path=null;
		for(int i=0; i<numberOfPaths;i++)
		{
			autoSquad.AddFormationEx();
			//do the left right setup code here
			if(!oneSide)///random input
			{
				// GetRandomPath filters by currentSide, so the toggle after the call makes the
				// next formation come from the other side.
				path = GetRandomPath(currentSide);
				if(currentSide == 0)
					currentSide = 1;
				else
					currentSide = 0;
			}
			
			
			// In one-sided mode the side is written into currentSide because GetRandomPath reads
			// that field, not its argument.
			if(leftSide == true)
			{
				currentSide = 0;
				path = GetRandomPath(0);
			}
			else if(rightSide == true)
			{	
				currentSide = 1;
				path = GetRandomPath(1);
			}
			
			path.name = "AutoSquad Path" + debugSquadCount;
			autoSquad.GetFormation(i).AddPath(path);
			autoSquad.GetFormation(i).flightSpeed = Random.Range(minFlightSpeed,maxFlightSpeed);
			autoSquad.GetFormation(i).squadronSpeed = squadronSpeed;
			autoSquad.GetFormation(i).name = "AutoSquad Formation" + debugSquadCount;
			
			//Create flies
			int numberOfFlyTypes = Random.Range(minFlies, maxFlies); 
			for(int j=0; j<numberOfFlyTypes;j++)
			{
				string fltype = null;
				if(allsameflytype == true)
					fltype = sameName;
				else
				{
					//***percentage stuff
					
					float rand = Random.Range(0f,100f);
					
					// With the defaults the bands on the 0–100 roll are normal below 70, shield
					// 70–80, normaltwo 80–85 and normalthree from 85 up; a roll of 83 gives
					// normaltwo.
					if(rand < normalFlyPercent)
						fltype = "normal";
					else if(rand >= normalFlyPercent && rand < (normalFlyPercent + strongFlyPercent))
						fltype = "shield";
					else if(rand >= (normalFlyPercent + strongFlyPercent) && rand < (normalFlyPercent + strongFlyPercent + normalFlyTwoPercent))
						fltype = "normaltwo";
					else if(rand >= (normalFlyPercent + strongFlyPercent + normalFlyTwoPercent) && rand < (normalFlyPercent + strongFlyPercent + normalFlyTwoPercent + normalFlyThreePercent))
						fltype = "normalthree";
					else if(rand >= (normalFlyPercent + strongFlyPercent + normalFlyTwoPercent + normalFlyThreePercent) && rand < (normalFlyPercent + strongFlyPercent + normalFlyTwoPercent + normalFlyThreePercent + fastFlyPercent))
						fltype = "fast";
					
				}
				
				// startDelay carries across formations inside the squad; for example three
				// formations of one fly each get 0.2, 0.4 and 0.6 s, and ProcessRandomAuto sets it
				// back to 0 at the next wave.
				if(always_by_minStartDelay == true)
					startDelay += startDelayGap;
				else
				{
					if(Time.timeScale < 1.0f)
						startDelay = 0;//slow time puts flies too far apart, remove delay in this instance
					else
						startDelay = 0.2f;
				}
				
				
				
				autoSquad.GetFormation(i).AddFly(fltype, startDelay);	
			}
		}
		debugSquadCount++;
		autoSquad.Reset();
		

		//find a spot for it
		for(int i=0; i<autoSquadArray.GetLength (0); i++)
		{
			if(autoSquadArray[i]== null)
			{
				autoSquadArray[i] = autoSquad;
				break;
				
			}
		}
	}

	/// <summary>
	/// Builds the ending squad: 13 straight-path formations of three identical flies, either all
	/// fast/normalthree or all normal/normaltwo depending on a coin flip. It then staggers release
	/// from the lowest start point upward.
	/// </summary>
	public void CreateNormalSquadHappyEnding()
 	{
		++waveNumber;
				
		//createSquad
		autoSquad= (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
		autoSquad.name = "AutoSquadHappyEnding " + debugSquadCount;
		
		int numberOfPaths = 13;
		ResetUniquePathTracker();
		FlightPath path=null;
		
		int whichDirection;
		if(Random.value < 0.5f)
			whichDirection = 1;
		else
			whichDirection =2;
		
		for(int i=0; i<numberOfPaths;i++)
		{
			autoSquad.AddFormationEx();

			currentSide = 2;//straight
			// currentSide is set to 2 before the call because GetRandomPath selects straight paths
			// from that field.
			path = GetRandomPath(2);						
			
			path.name = "AutoSquadHappyEnding Path" + debugSquadCount;
			autoSquad.GetFormation(i).AddPath(path);
			autoSquad.GetFormation(i).flightSpeed = Random.Range(minFlightSpeed,maxFlightSpeed);
			autoSquad.GetFormation(i).squadronSpeed = squadronSpeed;
			autoSquad.GetFormation(i).name = "AutoSquadHappyEnding Formation" + debugSquadCount;
			
			//Create flies
			int numberOfFlyTypes = 6;
			if(Application.platform == RuntimePlatform.Android)
				numberOfFlyTypes = 3;
			else
				numberOfFlyTypes = 3;
				
			startDelay = 0;
			string fltype = string.Empty;
			switch(whichDirection)
			{
				case 0://straight, single
						fltype = "shield";
						break;
				case 1://varied
						if(Random.value < 0.5f)
							fltype = "fast";
						else
							fltype = "normalthree";
						break;
				case 2://normals
						if(Random.value < 0.5f)
							fltype = "normal";
						else
							fltype = "normaltwo";
						break;
			}
			
			//make sure they order nicely
			if(whichDirection == 1)
				startDelay = 1.0f;
			else
				startDelay = 1.6f;
			
			for(int j=0; j<numberOfFlyTypes;j++)
			{
				autoSquad.GetFormation(i).AddFly(fltype, startDelay);	
			}
			
			
			
			
		}
		//adjust startdelays here so the bugs have gaps between them and then execute them together
		int nFormations = autoSquad.GetNumFormations();
		bool[] checkList = new bool[nFormations];
			
		int lowestFormationID = 0;
		float lowestFormationY = 9999;
		bool allChecked= false;
		float lowBoost = 0;
		
		// Selection pass: each round picks the unchecked formation whose path starts lowest (ties
		// go to the lower index) and adds 0.15 s per round already taken to its first fly's delay.
		// The lowest formation gets +0, the next +0.15, up to +1.8 for the 13th, so the first
		// flies release bottom to top.
		while(allChecked == false)
		{
			lowestFormationY = 9999;
			lowestFormationID = 0;
			
			for(int i=0; i<autoSquad.GetNumFormations();i++)
			{
				if(checkList[i] == false)
				{
					float newRead= autoSquad.GetFormation(i).GetPath().GetPoint(0).y;

					if(newRead < lowestFormationY)
					{
						lowestFormationID = i;
						lowestFormationY = newRead;
					}
				}
			}
			
			//check that formation through the flies and adjust startdelay accordingly
			autoSquad.GetFormation(lowestFormationID).GetFlies().GetFly(0).startDelay += lowBoost*0.15f;
			checkList[lowestFormationID] = true;
			lowBoost+=1.0f;
			
			
			
			allChecked = true;
			foreach(bool c in checkList)
			{
				if(c==false)
					allChecked = false;
			}
		}
		debugSquadCount++;
		autoSquad.Reset();
		

		//find a spot for it
		for(int i=0; i<autoSquadArray.GetLength (0); i++)
		{
			if(autoSquadArray[i]== null)
			{
				autoSquadArray[i] = autoSquad;
				break;
				
			}
		}
	}
	///*************************TIME/FREEZE BUG STUFF******************
	
	public void CreateFreezeBugSquad()
	{
	//createSquad
		autoSquadFreezeBug= (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
		autoSquadFreezeBug.name = "__SquadFREEZEBUG";
		
		FlightPath path=null;
		autoSquadFreezeBug.AddFormationEx();
		//do the left right setup code here
		if(Random.value < 0.5f)
			path = GetRandomPath(0);
		else
			path = GetRandomPath(1);
		
		path.name = "__FREEZEBUG PATH";
		autoSquadFreezeBug.GetFormation(0).AddPath(path);
		autoSquadFreezeBug.GetFormation(0).flightSpeed = Random.Range(minFlightSpeed,maxFlightSpeed);
		autoSquadFreezeBug.GetFormation(0).squadronSpeed = squadronSpeed;
		
		autoSquadFreezeBug.GetFormation(0).name = "__FREEZEBUG Formation";
		//Create flies
			float initialDelay = 0.0f;
			if(Time.timeScale < 1.0f)
				initialDelay = 0.25f;
			else
				initialDelay = 0.5f;
		
			autoSquadFreezeBug.GetFormation(0).AddFly("freeze", initialDelay);
		autoSquadFreezeBug.Reset();

		autoSquadFreezeBugArray.Add(autoSquadFreezeBug);

	}
	
	/// <summary>
	/// Builds a one-fly "bad" squad on a random left or right path and adds it to
	/// autoSquadTimeBugArray, where every Process loop ticks it until it finishes.
	/// </summary>
	public void CreateTimeBugSquad()
	{
		//createSquad
		autoSquadTimeBug= (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
		autoSquadTimeBug.name = "__SquadTIMEBUG";
		
		FlightPath path=null;
		autoSquadTimeBug.AddFormationEx();

		// currentSide is not set here, so GetRandomPath's filter uses whatever side the last squad
		// left in that field.
		if(Random.value < 0.5f)
			path = GetRandomPath(0);
		else
			path = GetRandomPath(1);
		
		path.name = "__TIMEBUG PATH";
		autoSquadTimeBug.GetFormation(0).AddPath(path);
		autoSquadTimeBug.GetFormation(0).flightSpeed = Random.Range(minFlightSpeed,maxFlightSpeed);
		autoSquadTimeBug.GetFormation(0).squadronSpeed = squadronSpeed;
		
		autoSquadTimeBug.GetFormation(0).name = "__TIMEBUG Formation";
		//Create flies
		float initialDelay = 0.0f;
		if(Time.timeScale < 1.0f)
			initialDelay = 0.25f;
		else
			initialDelay = 0.5f;
			
		autoSquadTimeBug.GetFormation(0).AddFly("bad", initialDelay);

		autoSquadTimeBug.Reset();

		autoSquadTimeBugArray.Add(autoSquadTimeBug);

		
	}
	
	/// <summary>
	/// Resets and destroys every time-bug squad and every stored wave squad and empties both
	/// stores. Battle blocks and their paths are untouched.
	/// </summary>
	public void ClearFlies()
	{
		foreach(Squadron freeze in autoSquadTimeBugArray)
		{
			if(freeze != null)
			{
				freeze.Reset();
				Destroy(freeze.gameObject);
			}
		}
		autoSquadTimeBugArray.Clear();
		
		for(int i=0; i<autoSquadArray.GetLength(0); i++)
		{
			if(autoSquadArray[i]!= null)
			{
				autoSquadArray[i].Reset();
				Destroy(autoSquadArray[i].gameObject);
				autoSquadArray[i] = null;
			}
		}
		numSquads = 0;
	}
	
	
	
	
	
	
	
	public void ResetUniquePathTracker()
	{
		numPaths = 0;
	}
	
	/// <summary>
	/// Records one path's indices while the tracker has room; once all 30 entries are used, further
	/// paths go unrecorded and PathNotUsed only checks the first 30.
	/// </summary>
	public void AddPath(int _BB, int _SEQ, int _SQUAD, int _FORM)
	{
		if(numPaths < pathList.GetLength(0))
		{
			pathList[numPaths].BB = _BB;
			pathList[numPaths].SEQ = _SEQ;
			pathList[numPaths].SQUAD = _SQUAD;
			pathList[numPaths].FORM = _FORM;
			
			numPaths++;
		}
	}
	
	/// <summary>
	/// Decided by the x of the path's first point: negative is left and positive is right, so a
	/// path starting at exactly x = 0 is neither.
	/// </summary>
	public bool PathStartsOnLeft(int _BB, int _SEQ, int _SQUAD, int _FORM)
	{
		return battleblocks[_BB].GetSequence(_SEQ).GetSquadron(_SQUAD).GetFormation(_FORM).GetPath().GetPoint (0).x < 0 ? true : false;
	}
	public bool PathStartsOnRight(int _BB, int _SEQ, int _SQUAD, int _FORM)
	{
		return battleblocks[_BB].GetSequence(_SEQ).GetSquadron(_SQUAD).GetFormation(_FORM).GetPath().GetPoint (0).x > 0 ? true : false;
	}
	
	/// <summary>
	/// Straight means the first and last points differ in y by less than 3; a path from y 10 to y
	/// 12 counts, one from 10 to 14 does not.
	/// </summary>
	public bool PathIsStraight(int _BB, int _SEQ, int _SQUAD, int _FORM)
	{
		FlightPath p = battleblocks[_BB].GetSequence(_SEQ).GetSquadron(_SQUAD).GetFormation(_FORM).GetPath ();
		Vector3 start = p.GetPoint (0);
		Vector3 end = p.GetPoint (p.GetLength ()-1);
		float differenceY = Mathf.Abs (start.y - end.y );
		
		return differenceY < 3.0f ? true : false;
	}
	
	public bool PathNotUsed(int _BB, int _SEQ, int _SQUAD, int _FORM)
	{
		bool notUsed = true;
		
		for(int i=0; i<numPaths; i++)
		{
			if( pathList[i].BB == _BB && pathList[i].SEQ == _SEQ && pathList[i].SQUAD == _SQUAD && pathList[i].FORM == _FORM )
			{
				notUsed = false;
				break;
			}
		}
		return notUsed;
	}	
	
	/// <summary>
	/// Returns formation _pathNum of the first squadron of the first sequence in block 0 and
	/// records it in the tracker. No uniqueness or side check is made, and the index must exist in
	/// that squadron.
	/// </summary>
	public FlightPath GetSpecificPath(int _pathNum)
	{
		BB = 0;
		SEQ = 0;
		SQUAD = 0;
		FORM = _pathNum;
		
		AddPath(BB, SEQ, SQUAD, FORM);
		return battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).GetFormation(FORM).GetPath();		
	}
	
	/// <summary>
	/// Draws random block, sequence, squadron and formation indices up to 20 times, keeping the
	/// first unused path that matches currentSide (0 left, 1 right, 2 straight, 3 straight left, 4
	/// straight right). If no draw passes, the path at the last drawn indices is returned anyway,
	/// so the side and uniqueness rules are preferences.
	/// </summary>
	public FlightPath GetRandomPath(int _side) //0=left,1=right,2=straight,3=straightleft,4=strightright
	{
		int ctrGiveUp = 0;
		bool found = false;
		
		while(!found && ctrGiveUp < 20)
		{
			ctrGiveUp++;
			// An empty container at any level counts as a failed try and uses up one of the 20
			// attempts.
			if(GetNumBlocks() > 0)
			{
				BB = Random.Range(0, GetNumBlocks());
				if(battleblocks[BB].GetNumSequences() > 0)
				{
					SEQ = Random.Range(0, battleblocks[BB].GetNumSequences());
					if(battleblocks[BB].GetSequence(SEQ).GetNumSquadrons() > 0)
					{
						SQUAD = Random.Range(0, battleblocks[BB].GetSequence(SEQ).GetNumSquadrons());
						if(battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).GetNumFormations() > 0)
						{
							FORM =Random.Range(0, battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).GetNumFormations());
							if(PathNotUsed(BB, SEQ, SQUAD, FORM) == true)
							{
								if(currentSide == 0)
								{
									if(PathStartsOnLeft(BB, SEQ, SQUAD, FORM) == true)
									{
										found = true;
										AddPath(BB, SEQ, SQUAD, FORM);
									}
								}
								else if(currentSide == 1)
								{
									if(PathStartsOnRight(BB, SEQ, SQUAD, FORM) == true)
									{
										found = true;
										AddPath(BB, SEQ, SQUAD, FORM);
									}
								}
								else if(currentSide == 2)
								{
									if(PathIsStraight(BB, SEQ, SQUAD, FORM) == true)
									{
										found = true;
										AddPath(BB, SEQ, SQUAD, FORM);
									}
								}
								else if(currentSide == 3)
								{
									if(PathIsStraight(BB, SEQ, SQUAD, FORM) == true && PathStartsOnLeft(BB, SEQ, SQUAD, FORM) == true)
									{
										found = true;
										AddPath(BB, SEQ, SQUAD, FORM);
									}
								}
								else if(currentSide == 4)
								{
									if(PathIsStraight(BB, SEQ, SQUAD, FORM) == true && PathStartsOnRight(BB, SEQ, SQUAD, FORM) == true)
									{
										found = true;
										AddPath(BB, SEQ, SQUAD, FORM);
									}
								}
								
							}
						}
					}
				}
			}
		}

		// Returns from the shared index fields, so with no blocks this reads whatever indices an
		// earlier draw left.
		return battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).GetFormation(FORM).GetPath();
	}
	
	
	
		
	/// <summary>
	/// Picks one random non-empty editor squadron (up to 10 tries) and processes it every call
	/// until it finishes, then NextWave resets and the next call picks again. If no candidate is
	/// found the game control is sent to "gameover".
	/// </summary>
	public void ProcessRandom()
	{
		if(isProcessingRandom == false)
		{
			int ctrGiveUp = 0;
			bool found = false;
			
			while(!found && ctrGiveUp < 10)
			{
				ctrGiveUp++;
				if(GetNumBlocks() > 0)
				{
					BB = Random.Range(0, GetNumBlocks());
					if(battleblocks[BB].GetNumSequences() > 0)
					{
						SEQ = Random.Range(0, battleblocks[BB].GetNumSequences());
						if(battleblocks[BB].GetSequence(SEQ).GetNumSquadrons() > 0)
						{
							SQUAD = Random.Range(0, battleblocks[BB].GetSequence(SEQ).GetNumSquadrons());
							if(battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).GetNumFormations() > 0)
							{
								found = true;
							}
						}
					}
				}
			}
			if (!found) //give up and kill the game - send home
			{
				
				gc.StartCoroutine(gc.setState("gameover"));
			}
			else
			{
				// The chosen indices stay in BB/SEQ/SQUAD, so nothing else may redraw them while
				// this squadron plays.
				isProcessingRandom = true;
			}				
		}
		
		if(isProcessingRandom == true)
		{
			if(battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).isFinished() == false)
				battleblocks[BB].GetSequence(SEQ).GetSquadron(SQUAD).Process();
			else
				NextWave();
		}
	}
		
	/// <summary>
	/// Reset also destroys generated squads, time bugs and spiders, not just the editor blocks.
	/// </summary>
	public void NextWave()
	{
		Reset();
		isProcessingRandom = false;
	}
	
	/// <summary>
	/// Destroys the most recently created squad, which must exist, and starts the next wave's
	/// delays from 0.
	/// </summary>
	public void NextWaveAuto()
	{
		//destroy old squad
		autoSquad.Reset();
		Destroy(autoSquad.gameObject);
		autoSquad = null;
		
		isProcessingRandom = false;
		startDelay = 0;//new wave, new startdelay
	}
	
	public void RemoveFreezeBug(Squadron _squad)
	{
		//remove a user pressed freeze bug from the system
		_squad.Reset();
		Destroy (_squad.gameObject);
		_squad = null;
	
	}
	
	public void RemoveTimeBug(Squadron _squad)
	{
		//remove a user pressed time bug from the system
		_squad.Reset();
		Destroy (_squad.gameObject);
		_squad = null;
	}
	
	public void RemoveSquad(Squadron _squad)
	{
		//remove a squad from the system
		_squad.Reset();
		Destroy (_squad.gameObject);
		_squad = null;
	}	
	
	/// <summary>
	/// Counts Fly-tagged objects whose FlyControl is active and not fading out. Every such object
	/// needs a FlyControl component.
	/// </summary>
	public int NumFliesOnScreen()
	{
		GameObject[] flies = GameObject.FindGameObjectsWithTag("Fly");
		int count=0;
		
		for(int i=0; i<flies.GetLength(0); i++)
		{
			FlyControl fc = (FlyControl)flies[i].GetComponent(typeof(FlyControl));
			if(fc.IsActive() == true && fc.doFadeOut==false)
				count++;
		}
		
		return count;
	}	
	
	
	/// <summary>
	/// Counts every FreezeClock-tagged object, active or not.
	/// </summary>
	public int NumFreezeClocks()
	{
		int count = 0;
		GameObject[] freezeclocks = GameObject.FindGameObjectsWithTag("FreezeClock");
		count = freezeclocks.GetLength(0);
		return count;
	}	
	
	
	

	
	
	
	/// <summary>
	/// Same rule as NumFliesOnScreen, adding Bug-tagged objects, which also need a FlyControl.
	/// </summary>
	public int NumAllFliesOnScreen()
	{
		int count=0;
		GameObject[] flies = GameObject.FindGameObjectsWithTag("Fly");
		GameObject[] bumblebees = GameObject.FindGameObjectsWithTag("Bug");//also used for fires (only for tutorial)
		
		for(int i=0; i<flies.GetLength(0); i++)
		{
			FlyControl fc = (FlyControl)flies[i].GetComponent(typeof(FlyControl));
			if(fc.IsActive() == true && fc.doFadeOut==false)
				count++;
		}
		for(int i=0; i<bumblebees.GetLength(0); i++)
		{
			FlyControl fc = (FlyControl)bumblebees[i].GetComponent(typeof(FlyControl));
			if(fc.IsActive() == true && fc.doFadeOut==false)
				count++;
		}
		
		return count;
	}		
	
	
	
	public BattleBlock[] GetList()
	{
		//return a list of battle blocks
		return battleblocks;
	}
	/// <summary>
	/// Replaces the array as given; battleblockCount is not changed, so it has to fit the new list.
	/// </summary>
	public void SetList(BattleBlock[] _list)
	{
		battleblocks = _list;
	}
	public int GetNumBlocks()
	{
		return battleblockCount;
	}
	public int GetActiveBlock()
	{
		return activeBattleBlock;
	}
	
	public int GetMaxBlocks()
	{
		return maxBattleBlocks;
	}
	public BattleBlock GetBlock(int _i)
	{
		if(CheckBoundsOK(_i)==false)
			return null;
		else
			return battleblocks[_i];
	}	
	/// <summary>
	/// Restarts block sequencing at block 0, resets every filled block, then removes combo spiders
	/// and all generated squads.
	/// </summary>
	public void Reset()
	{
		//reset all squadrons within battleblocks/sequences
		activeBattleBlock = 0;
		for(int i=0; i<battleblockCount; i++)
			battleblocks[i].Reset();
		
		currentFreezeBugs = 0;
		
		CleanUpSpiders();
		ClearFlies();
	}
	
	//combo spiders in pause menu, or still active after the level is finished/game over
	public void CleanUpSpiders()
	{
		GameObject[] comboSpiders = GameObject.FindGameObjectsWithTag("BonusBug");
		foreach(GameObject obj in comboSpiders)
			Destroy(obj);
	}
	
	
	/// <summary>
	/// Passes the speed to each filled block; generated squads in autoSquadArray are not affected.
	/// </summary>
	public void SetGameSpeed(float _speed)
	{
		for(int i=0; i<battleblockCount; i++)
			battleblocks[i].SetGameSpeed(_speed);
			
	}
	
	public bool GetShowPaths()
	{
		return showAllPaths;  
	}
	public void ShowPaths(bool _show)
	{
		//editor only, show all possible paths in the scene at all times / shows blocks and sequences
		showAllPaths = _show;
		for(int i=0; i<battleblockCount; i++)
			battleblocks[i].ShowPaths(_show);
	}
	/// <summary>
	/// Destroys each filled block and clears its slot; slots past battleblockCount are left as they
	/// are.
	/// </summary>
	public void RemoveAllBlocks()
	{
		for(int i=0; i<battleblockCount; i++)
		{
			Destroy(battleblocks[i].gameObject);
			battleblocks[i] = null;
		}
		battleblockCount = 0;
	}
	/// <summary>
	/// Destroys the block, closes the gap and shrinks the count. With four blocks and _i = 1,
	/// blocks 2 and 3 move to slots 1 and 2, slot 3 becomes null and the count drops to 3.
	/// </summary>
	public void RemoveBlock(int _i)
	{
		if(CheckBoundsOK(_i)==true && battleblockCount > 0)
		{
			Destroy(battleblocks[_i].gameObject);
			battleblocks[_i] = null;
			ShiftLeft(_i);
			
			battleblockCount--;
		}
	}
	
	/// <summary>
	/// Must run before battleblockCount is decremented, since it uses the old count to move the
	/// last block and clear its old slot.
	/// </summary>
	public void ShiftLeft(int _i)
	{
		for( ; _i < battleblockCount; _i++)
		{
			if(_i < battleblockCount-1)
				battleblocks[_i] = battleblocks[_i+1];
			else
				battleblocks[_i] = null;
		}
	}
	
	/// <summary>
	/// Valid indices run from 0 to battleblockCount - 1, so with no blocks every index fails.
	/// </summary>
	public bool CheckBoundsOK(int _i) // checks of element is valid with the array bounds
	{
		bool inBounds = true;
		if(_i < 0 || _i> battleblockCount-1)
			inBounds = false;
			
		return inBounds;
	}
	
	/// <summary>
	/// When all maxBattleBlocks slots are taken the block is not stored.
	/// </summary>
	public void AddBattleBlock(BattleBlock _battleblock)
	{
		if(battleblockCount < maxBattleBlocks)
		{
			//use free slot
			battleblocks[battleblockCount] = _battleblock;
			battleblockCount++;
		}
	}
	
	/// <summary>
	/// Full only when every block slot is used and the last block reports full itself.
	/// </summary>
	public bool IsFull()
	{
		bool full = false;
		if(battleblockCount == maxBattleBlocks && battleblocks[battleblockCount-1].IsFull())
			full = true;
		return full;
	}
	
	
	/// <summary>
	/// Adds a formation to the last block, creating a first block when there are none and a new
	/// block when the last is full. The result is false on every path.
	/// </summary>
	public bool AddFormation()
	{
		if(battleblockCount == 0)
		{
			BattleBlock battleblock = (BattleBlock)Instantiate(tBlock, Vector3.zero, Quaternion.identity);
			AddBattleBlock(battleblock);
		}
		
		if(battleblocks[battleblockCount-1].IsFull() == true)
		{
			BattleBlock battleblock = (BattleBlock)Instantiate(tBlock, Vector3.zero, Quaternion.identity);
			AddBattleBlock(battleblock);
		}
		battleblocks[battleblockCount-1].AddFormation();
		return false;		
	}
	
	
	/// <summary>
	/// Passes the cap straight to the speed clock.
	/// </summary>
	public void SetMaxMultiplierLevel(int _maxMultiplier)
	{
		clock.SetMaxMultiplier(_maxMultiplier);
	}
	
	
}
