/*
 * Models the frog's tongue as a list of sampled positions in hitTestArray, with index counting the
 * used slots. While the tongue is out, addVertex appends points, filling long gaps and stopping at
 * a vertex or length cap. AmIHitByTongue attaches nearby objects at a vertex index. Once
 * doRetractTongue sets RetractTongue, Update removes a growing number of vertices each frame.
 * removeVertex moves each captured object one vertex toward the mouth and swallows those at zero,
 * and UpdateComboData counts them. When index reaches zero, ResetTongue clears the tongue, scores
 * the drag in DoComboRewards and then zeros the per-drag counters.
 */
using UnityEngine;
using System;


[System.Serializable]
public class TongueControl : MonoBehaviour
{
	/// <summary>
	/// Used only in Start to size hitTestArray, so changing it later does not resize the array.
	/// </summary>
	public int maxVertices = 1024;
	/// <summary>
	/// Count of used slots in hitTestArray, which is also the next free slot. Zero means no tongue:
	/// canShootTongue and noMoreVerts both test for it.
	/// </summary>
	public int index;
	/// <summary>
	/// Sum of the distances between accepted points, checked against maxTongueLength in addVertex.
	/// clearAll copies it to prevTongueLength and then zeros it.
	/// </summary>
	public float tongueLength;
	/// <summary>
	/// Update halves this when the double-length timer runs out.
	/// </summary>
	public float maxTongueLength = 100;
	public Vector3 PrevPosition = Vector3.zero;
	public Vector3 CurrPosition = Vector3.zero;
	public bool TongueLengthIsAtMaximum;
	public float prevTongueLength;
	/// <summary>
	/// A point closer than this to the last stored point still goes to the bezier curve but is not
	/// stored for hit tests.
	/// </summary>
	public float minMoveDistance = 0.5f;
	public float maxDistanceBetweenVerts = 2.0f;
	public Vector3 tongueFixedStartPos;
	public float tongueStartRadius = 5.0f;
	public Vector3[] hitTestArray;
	public float hitDistance = 10.0f;
	/// <summary>
	/// AddMeToTongue fills the slots in order, and a slot becomes null after its object is
	/// swallowed in removeVertex.
	/// </summary>
	public CapturedFly[] capturedFlyArray;
	public int numCapturedFlies;
	public int maxCapturedFlies = 30;
	public bool maxCapturedFliesReached;
	public FrogControl frogControl;
	public GameControl gameControl;
	/// <summary>
	/// Stays true from doRetractTongue until ResetTongue. While it is set, addVertex ignores new
	/// points.
	/// </summary>
	public bool RetractTongue;
	/// <summary>
	/// With the defaults of 5 and 7, retraction removes 5 vertices on the first frame, then 12,
	/// then 19, so a 30-vertex tongue is gone in three frames.
	/// </summary>
	public int RemoveVertexInitialCount = 5;
	public int RemoveVertexCurrentCount = 5;
	public int RemoveVertexIncreasePerFrame = 7;
	public int numPowerupFlyCaptured;
	public int numNormalFlyCaptured;
	public int numNormalFlyTwoCaptured;
	public int numNormalFlyThreeCaptured;
	public int numFreezeFlyCaptured;
	public int numFastFlyCaptured;
	public int numTimeBugCaptured;
	public int numBadFlyCaptured;
	public int numGoodFlyCaptured;
	public int numIllusionBugCaptured;
	public int numShieldBugCaptured;
	public int numComboBonusBugCaptured;
	public int numCombosInARow;
	public int basicComboMultiplier;
	public int comboPointsAwarded;
	/// <summary>
	/// Points per good catch in a normal combo. Four good flies give 4 × 25 = 100 points before the
	/// spider factor.
	/// </summary>
	public int ComboPointsMultiplier = 25;
	public int finalMultiplier;
	public GUIText comboBonusText;
	public GUIText comboPointsText;
	public ComboBonusTextControl comboBonusTextControl;
	public ComboPointsTextControl comboPointsTextControl;
	public AudioClip comboAchieved;
	public int powerUpSelected;
	public bool runComboTimer;
	public float comboTimeOutDuration = 5.0f;
	public float comboTimeOutTimer;
	public AIDirector ai;
	public GameObject tonguePoint;
	public GameObject[] tonguePoints;
	public bool bTongueDoubleLength;
	public float tongueDoubleLengthTimer;
	public float tongueDoubleLengthDuration = 5.0f;
	public int checkEveryXVert = 4;
	public int chainCount;
	public int chainScorePoints = 1;
	public float chainTimer;
	public float chainMaxTimeToContinue = 1.0f;
	public GUIStyle chainGUI;
	public Font smallFont;
	public Font bigFont;
	public string prevFly = string.Empty;
	public string currFly = string.Empty;
	public int sameFlyBonus;
	public BezierLine bezier;
	public int drawFreq = 5;
	public int bezierRemoveRate;
	public int bezierRemoveCounter;
	public int indexCount;
	public int maxBezierPoints = 10;
	public int fliesSwallowed;
	public AudioClip swallowSound;
	public GameObject comboAwardText;
	public Vector3 comboTextPos = new Vector3 (0, 10, -9);
	public GameObject eatbugEffect;
	public Vector3 eatBugPos = new Vector3 (0, -19.5f, 0);
	public ChainText chainText;
	public ChainText chainAwardText;
	public GameObject eatFlySound;
	public bool checkTongueTipOnly = true;
	public GameObject sameFlyComboText;
	public GameObject sameFlyComboEffect;
	public int totalComboCount;
	public int totalSpiderCombos;
	/// <summary>
	/// Subtracted from both speedLevel and numCombosInARow after a drag that catches nothing good.
	/// A level of 7 drops to 2, and 3 clamps to 0.
	/// </summary>
	public int comboDropRate = 5;
	public StatsManager sm;
	public AchievementManager am;
	public ObjectivesManager om;
	public SpeedClock speedClock;
	public float speedLevel;
	public FrogComboExplosion comboExplosion;
	public FrogComboExplosion comboExplosion2;
	public FrogComboExplosion colorComboExplosion;
	public bool colorCombo;
	public string colorComboText = "COLOR    COMBO  + ";
	public string comboText = "COMBO  + ";
	public string[] chainTextArray;
	public GameObject bonusBugComboText;
	/// <summary>
	/// Raised to the power of the spiders caught in one drag: one spider gives ×5, two give ×25.
	/// </summary>
	public float bonusBugMultiplier = 5;
	public float colorComboMultiplier = 5;
	public bool forceSpeedLevelZero;
	public WhiteFlash flash;
	public AudioManager audioMan;
	/// <summary>
	/// Positions of captured "Fly" objects in this drag. They place combo text and the mini spider
	/// text shown once the tongue is fully retracted.
	/// </summary>
	public Vector3[] flyPositions;
	public int maxFlyPositions = 30;
	public int numFlyPositions;
	public bool maxFliesReached;
	public bool tutorialMode;
	public BattleList bl;
	public int totalDragCount;
	public int numNormalCombosInARow;
	public int numColorCombosInARow;
	/// <summary>
	/// Cleared only by a drag that catches nothing good, no spider and no freeze clock. Only
	/// InitTongue sets it back.
	/// </summary>
	public bool noMissedDrags = true;
	public bool freezeClockCaptured;
	public GUITimeControl clock;
	public Blitz[] comboDisplay;
	public Combo[] comboReward;
	public SpiderReward spiderComboText;
	public SpiderReward[] spiderReward;

	/// <summary>
	/// Each named object must exist in the scene, because the result of GameObject.Find is
	/// dereferenced without a check.
	/// </summary>
	public virtual void Start ()
	{
		flyPositions = new Vector3[maxFlyPositions];
		numFlyPositions = 0;
		PrevPosition = tongueFixedStartPos;
		hitTestArray = new Vector3[maxVertices];
		capturedFlyArray = new CapturedFly[maxCapturedFlies];
		// With index still 0, the first Update that runs calls ResetTongue, which runs clearAll
		// and stores the fixed start point.
		RetractTongue = true;
		sm = GameObject.Find ("_StatsManager").GetComponent (typeof(StatsManager)) as StatsManager;
		am = GameObject.Find ("_AchievementManager").GetComponent (typeof(AchievementManager)) as AchievementManager;
		om = GameObject.Find ("_ObjectivesManager").GetComponent (typeof(ObjectivesManager)) as ObjectivesManager;
		bl = GameObject.Find ("_BattleList").GetComponent (typeof(BattleList)) as BattleList;
	}

	/// <summary>
	/// Resets the counters kept across drags. The per-drag catch counters are zeroed separately by
	/// ResetComboData. Because it sets forceSpeedLevelZero, calling it from outside makes Update
	/// run it once more on the next unpaused frame and then clear the flag.
	/// </summary>
	public virtual void InitTongue ()
	{
		totalComboCount = 0;
		totalSpiderCombos = 0;
		comboTimeOutTimer = 0;
		speedLevel = 0;
		numCombosInARow = 0;
		forceSpeedLevelZero = true;
		runComboTimer = true;
		totalDragCount = 0;
		numNormalCombosInARow = 0;
		numColorCombosInARow = 0;
		noMissedDrags = true;
	}

	public virtual void EnableTutorialMode ()
	{
		tutorialMode = true;
	}

	public virtual void DisableTutorialMode ()
	{
		tutorialMode = false;
	}

	public virtual void Update ()
	{
		// While paused nothing advances, the combo timer included. This return also keeps the
		// division by Time.timeScale below from dividing by zero.
		if (Time.timeScale == 0) {
			return;
		}
		if (forceSpeedLevelZero == true) {
			InitTongue ();
			forceSpeedLevelZero = false;
		}
		if (bTongueDoubleLength) {
			tongueDoubleLengthTimer += Time.deltaTime;
			if (tongueDoubleLengthTimer > tongueDoubleLengthDuration) {
				bTongueDoubleLength = false;
				maxTongueLength *= 0.5f;
				tongueDoubleLengthTimer = 0;
			}
		}
		if (runComboTimer == true) {
			// Multiplying by 1 / timeScale cancels time scaling, so the timeout runs on real time.
			// At a scale of 0.5 the frame delta is halved and then doubled back.
			comboTimeOutTimer += Time.deltaTime * (1 / Time.timeScale);
			// When no combo lands within comboTimeOutDuration, the speed is sent to the clock at
			// level 0 and then at level 1, and the combo streak restarts.
			if (comboTimeOutTimer > comboTimeOutDuration) {
				speedLevel = 0;
				if (speedLevel < 0) {
					speedLevel = 0;
				}
				UpdateGameSpeed ();
				speedLevel = 1;
				UpdateGameSpeed ();
				numCombosInARow = 0;
				if (numCombosInARow < 0) {
					numCombosInARow = 0;
				}
				comboTimeOutTimer = 0;
			}
		}
		// Retraction removes RemoveVertexCurrentCount vertices per frame and grows that count each
		// frame. Extra calls past zero only clamp index at 0. The next frame, with index at 0,
		// finishes through ResetTongue.
		if (RetractTongue) {
			if (noMoreVerts ()) {
				ResetTongue ();
			} else {
				if (index > 0) {
					for (int j = 0; j < RemoveVertexCurrentCount; j++) {
						removeVertex ();
					}
					RemoveVertexCurrentCount += RemoveVertexIncreasePerFrame;
				}
			}
		}
	}

	/// <summary>
	/// The order matters. clearAll scores anything still on the tongue into the catch counters,
	/// DoComboRewards reads those counters, and only then does ResetComboData zero them. Reversing
	/// the last two would score every drag as empty.
	/// </summary>
	public virtual void ResetTongue ()
	{
		FlurryControl.LogEvent ("InGame:TongueDragged", false);
		RetractTongue = false;
		clearAll ();
		RemoveVertexCurrentCount = RemoveVertexInitialCount;
		DoComboRewards ();
		ResetComboData ();
		freezeClockCaptured = false;
		audioMan.ResetPlayFlySound ();
	}

	public virtual int getVertCount ()
	{
		return index;
	}

	public virtual float GetTongueLength ()
	{
		return tongueLength;
	}

	/// <summary>
	/// Both cap checks set TongueLengthIsAtMaximum, which stays true until clearAll. Note the
	/// length cap is tested before the new segment is added, so the last accepted point can take
	/// tongueLength past maxTongueLength.
	/// </summary>
	public virtual void addVertex (Vector3 _vertex)
	{
		if (RetractTongue) {
			return;
		}
		if (index >= maxVertices) {
			TongueLengthIsAtMaximum = true;
			return;
		}
		if (tongueLength > maxTongueLength) {
			TongueLengthIsAtMaximum = true;
			return;
		}
		CurrPosition = _vertex;
		// Every point reaches the curve, even one too close to be stored below.
		bezier.AddPoint (CurrPosition);
		if (Vector3.Distance (CurrPosition, PrevPosition) < minMoveDistance) {
			return;
		}

		else {
			// Length is only summed once a vertex exists, so the jump from PrevPosition to the
			// first point is not counted.
			if (index > 0) {
				tongueLength += Vector3.Distance (CurrPosition, PrevPosition);
			}
			float distance = Vector3.Distance (CurrPosition, PrevPosition);
			// Long jumps are filled so that hit tests have points along the gap. For a distance of
			// 5 and a spacing of 2, spacings is 2.5 and numLoops is 2, which inserts PrevPosition
			// and PrevPosition plus 2 units before the point itself is stored.
			if (distance > maxDistanceBetweenVerts && index > 0) {
				float spacings = distance / maxDistanceBetweenVerts;
				Vector3 dir = CurrPosition - PrevPosition;
				dir.Normalize ();
				dir *= maxDistanceBetweenVerts;
				int numLoops = (int)spacings;
				for (int j = 0; j < numLoops; j++) {
					Vector3 pos = PrevPosition + dir * j;
					hitTestArray [index] = pos;
					index++;
				}
			}
		}
		// Reached for every point at least minMoveDistance from the previous one. This slot
		// becomes the new tip.
		hitTestArray [index] = _vertex;
		PrevPosition = _vertex;
		index++;
		// On calls that leave index even, each captured object behind the tip moves one slot
		// outward and is placed on that vertex, so captures travel along the tongue as it grows.
		if (index % 2 == 0) {
			for (int i = 0; i < capturedFlyArray.Length; i++) {
				if (capturedFlyArray [i] != null) {
					CapturedFly capturedFly = capturedFlyArray [i];
					if (capturedFly != null && capturedFly.capturedFly != null) {
						int capturedIndex = capturedFly.getIndex ();
						if (capturedIndex < index) {
							capturedFly.setIndex (capturedIndex + 1);
							capturedFly.UpdatePosition (hitTestArray [capturedFly.getIndex ()]);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restarts the chain timer and shows the new count.
	/// </summary>
	public virtual void AddChainHit ()
	{
		chainTimer = 0;
		chainCount++;
		chainText.SetText ("Chain x " + chainCount);
	}

	/// <summary>
	/// Removes the tip vertex. Extra calls at index 0 leave it clamped there.
	/// </summary>
	public virtual void removeVertex ()
	{
		index--;
		if (index < 0) {
			index = 0;
			hitTestArray [index] = Vector3.zero;
			return;
		}
		int i;
		// When a drag that caught a spider reaches its last vertex, a mini spider text appears at
		// each recorded fly position.
		if (index == 0 && numComboBonusBugCaptured > 0) {
			i = 0;
			for (; i < numFlyPositions; i++) {
				DoMiniSpiderComboText (flyPositions [i]);
			}
		}
		hitTestArray [(index + 1)] = Vector3.zero;
		// doRetractTongue sets bezierRemoveRate so that the curve loses one point per that many
		// vertices, and both empty together.
		bezierRemoveCounter++;
		if (bezierRemoveCounter == bezierRemoveRate) {
			bezierRemoveCounter = 0;
			bezier.RemovePoint ();
		}
		int fliesSwallowedThisRemove = 0;
		// Each captured object steps one vertex toward the mouth. An object already at vertex 0 is
		// swallowed: it is flagged, counted in stats and objectives, and scored.
		for (int j = 0; j < capturedFlyArray.Length; j++) {
			CapturedFly capturedFlyInfo = capturedFlyArray [j];
			if (capturedFlyInfo != null) {
				Transform fly = capturedFlyInfo.getFly ();
				if (fly != null) {
					int capturedIndex = capturedFlyInfo.getIndex ();
					if (capturedIndex == 0) {
						fliesSwallowed++;
						capturedFlyInfo.flagForDeletion ();
						fliesSwallowedThisRemove++;
						if (fly.tag == "Bug") {
							FlyControl scriptfallingbug = (FlyControl)fly.GetComponent (typeof(FlyControl));
							// A bad time bug breaks the current chain.
							if (scriptfallingbug.lightBugGood == false) {
								chainTimer = 0;
								chainCount = 0;
								sm.Add ("TimeBugBad", 1f);
								// The objective is added only when the count equals the level's
								// number of time bugs exactly.
								if (sm.GetGameStat ("TimeBugBad") == gameControl.levelEditor.battleList.numTimeBugs) {
									om.Add ("CatchAllBadTimeBugs", 1);
								}
								FlurryControl.LogEvent ("InGame:AteBadTimeBug", false);
							} else {
								FlurryControl.LogEvent ("InGame:AteGoodTimeBug", false);
								sm.Add ("TimeBugGood", 1f);
								if (sm.GetGameStat ("TimeBugGood") == gameControl.levelEditor.battleList.numTimeBugs) {
									om.Add ("AllGoodTimeBugs", 1);
								}
								om.Add ("2GoodTimeBugs", 1);
							}
						}
						if (fly.tag == "Fly") {
							frogControl.IncrementScore ();
							// A fly counts twice toward the score if a spider was caught during
							// this drag.
							if (numComboBonusBugCaptured > 0) {
								frogControl.IncrementScore ();
							}
						}
						if (fly.name == "FreezeClock") {
							freezeClockCaptured = true;
							sm.Add ("FreezeClock", 1f);
							om.Add ("2FreezeClocks", 1);
							if (sm.GetGameStat ("FreezeClock") == gameControl.levelEditor.battleList.numFreezeBugs) {
								om.Add ("AllFreezeClocks", 1);
							}
							FlurryControl.LogEvent ("InGame:AteFreezeClock", false);
						}
					} else {
						// The target is set from the current index before the index is lowered, so
						// the object heads toward the vertex nearer the mouth.
						capturedFlyInfo.setTargetPosition (hitTestArray [capturedIndex - 1]);
						capturedFlyInfo.setIndex (capturedIndex - 1);
					}
				}
			}
		}
		// A second pass runs after all swallow decisions. For each flagged object it records combo
		// data and frees the slot. A spider is then destroyed, a freeze clock is put to sleep, and
		// anything else is hidden and faded out.
		for (int k = 0; k < capturedFlyArray.Length; k++) {
			if (capturedFlyArray [k] != null) {
				if (capturedFlyArray [k].IsDeletable () == true) {
					GameObject tempFly = capturedFlyArray [k].getFly ().gameObject;
					if (tempFly != null) {
						UpdateComboData (tempFly);
						if (tempFly.tag == "Bug" || tempFly.tag == "Fly") {
							sm.Add ("TotalBugsEaten", 1f);
						}
						capturedFlyArray [k] = null;
						if (tempFly.tag == "BonusBug") {
							UnityEngine.Object.Destroy (tempFly.gameObject);
							continue;
						}
						if (tempFly.name == "FreezeClock") {
							if (tutorialMode == true) {
								bl.TutorialStateCompleted (TutorialState.CatchFreezeClock);
							}
							tempFly.SendMessage ("Sleep");
							continue;
						}
						tempFly.gameObject.SendMessage ("DisableRendering");
						tempFly.gameObject.SendMessage ("FadeOut");
					}
				}
			}
		}
	}

	/// <summary>
	/// Sorts a swallowed object by tag and then by exact name into the per-drag counters that
	/// DoComboRewards reads. A "Fly" whose name matches none of the listed names still counts
	/// toward the eating objectives, but it adds to no per-type counter, so it is not part of
	/// numGoodFlyCaptured.
	/// </summary>
	public virtual void UpdateComboData (GameObject _fly)
	{
		if (_fly.tag == "Bug") {
			FlyControl scriptfallingbug = (FlyControl)_fly.GetComponent (typeof(FlyControl));
			if (scriptfallingbug.lightBugGood == false) {
				//If BadBug				
				numBadFlyCaptured++;
				// A bad bug cuts the speed and the streak right away, and its count later makes
				// DoComboRewards skip all combo scoring for the drag.
				numCombosInARow = 0;
				speedLevel = 0;
				speedClock.Reset ();
				UpdateGameSpeed ();
			} else {
				numTimeBugCaptured++;
				// This speed gain is not applied here. It reaches the clock at the next
				// UpdateGameSpeed call, usually in DoComboRewards.
				speedLevel += 3;
				om.Add ("Eat100Bugs", 1);
				om.Add ("Eat200Bugs", 1);
				om.Add ("Eat300Bugs", 1);
			}
		}
		if (_fly.tag == "Fly") {
			if (_fly.name == "FreezeFly") {
				numFreezeFlyCaptured++;
			}
			if (_fly.name == "NormalFly") {
				numNormalFlyCaptured++;
				sm.Add ("NormalFly", 1f);
			}
			if (_fly.name == "NormalFlyTwo") {
				numNormalFlyTwoCaptured++;
				sm.Add ("NormalFlyTwo", 1f);
			}
			if (_fly.name == "NormalFlyThree") {
				numNormalFlyThreeCaptured++;
				sm.Add ("NormalFlyThree", 1f);
			}
			if (_fly.name == "FastFly") {
				numFastFlyCaptured++;
				sm.Add ("FastFly", 1f);
			}
			if (_fly.name == "ShieldFly") {
				// Shield flies are recorded under the "StrongFly" stat key.
				numShieldBugCaptured++;
				sm.Add ("StrongFly", 1f);
			}
			om.Add ("Eat100Bugs", 1);
			om.Add ("Eat200Bugs", 1);
			om.Add ("Eat300Bugs", 1);
			FlurryControl.LogEvent ("InGame:CommonBugEaten", false);
		}
		if (_fly.tag == "BonusBug") {
			sm.Add ("Spider", 1f);
		}
	}

	/// <summary>
	/// Returns the last recorded fly position. When the buffer is full, numFlyPositions has stopped
	/// at the final slot, so that slot itself is used. With no flies recorded (a combo of time bugs)
	/// it stays at zero.
	/// </summary>
	public virtual Vector3 GetComboTextPosition ()
	{
		Vector3 pos = Vector3.zero;
		if (maxFliesReached) {
			pos = flyPositions [numFlyPositions];
		} else if (numFlyPositions > 0) {
			pos = flyPositions [numFlyPositions - 1];
		}
		return pos;
	}

	/// <summary>
	/// Scores one finished drag. Any bad bug ends it with only the streak counters cleared. Zero
	/// good catches lowers the speed and streak by comboDropRate. One or two good catches give no
	/// combo. Three or more give a combo. For example, two normal flies and two fast flies score 4
	/// × 25 = 100, and with one spider 500.
	/// </summary>
	public virtual void DoComboRewards ()
	{
		if (tutorialMode == true) {
			bl.UnPauseTutorial ();
		}
		om.Add ("200OrMoreTongueDrags", 1);
		totalDragCount++;
		if (numBadFlyCaptured > 0) {
			numNormalCombosInARow = 0;
			numColorCombosInARow = 0;
			UpdateGameSpeed ();
		} else {
			numGoodFlyCaptured = numFreezeFlyCaptured + numNormalFlyCaptured + numNormalFlyTwoCaptured + numNormalFlyThreeCaptured + numFastFlyCaptured + numShieldBugCaptured + numTimeBugCaptured;
			if (numGoodFlyCaptured == 0) {
				if (numComboBonusBugCaptured == 0 && !freezeClockCaptured) {
					// Only a drag that caught nothing good, no spider and no freeze clock counts
					// as missed.
					noMissedDrags = false;
				}
				speedLevel -= comboDropRate;
				if (speedLevel < 0) {
					speedLevel = 0;
				}
				numCombosInARow -= comboDropRate;
				if (numCombosInARow < 0) {
					numCombosInARow = 0;
				}
				numNormalCombosInARow = 0;
				numColorCombosInARow = 0;
				UpdateGameSpeed ();
			} else if (numGoodFlyCaptured == 1 || numGoodFlyCaptured == 2) {
				numNormalCombosInARow = 0;
				numColorCombosInARow = 0;
				UpdateGameSpeed ();
			} else {
				audioMan.PlayFX (AudioFX.Combo, 1f);
				numCombosInARow++;
				speedLevel += 1;
				totalComboCount++;
				if (tutorialMode == true) {
					bl.TutorialStateCompleted (TutorialState.CatchNormalCombo);
				}
				if (numGoodFlyCaptured >= 5) {
					om.Add ("5BugCombo", 1);
				}
				if (numGoodFlyCaptured >= 6) {
					om.Add ("6BugCombo", 1);
				}
				if (numGoodFlyCaptured >= 7) {
					om.Add ("7BugCombo", 1);
				}
				if (numGoodFlyCaptured >= 8) {
					om.Add ("8BugCombo", 1);
				}
				comboExplosion.Explode ();
				// Worked out before the colour check. A colour combo scores numGoodFlyCaptured ×
				// colorComboMultiplier instead, so four NormalFly catches score 4 × 5 = 20 rather
				// than 100.
				comboPointsAwarded = numGoodFlyCaptured * ComboPointsMultiplier;
				float finalPoints = 1;
				if (numComboBonusBugCaptured > 0) {
					audioMan.PlayFX (AudioFX.SpiderCombo, 1f);
					finalPoints = Mathf.Pow (bonusBugMultiplier, numComboBonusBugCaptured);
					totalSpiderCombos++;
					sm.Add ("SpiderCombo", 1f);
					FlurryControl.LogEvent ("InGame:SpiderCombo", false);
					om.Add ("5SpiderCombos", 1);
					om.Add ("8SpiderCombos", 1);
					om.Add ("11SpiderCombos", 1);
					speedLevel += 3;
					flash.gameObject.active = true;
					flash.SpiderFlash ();
					if (tutorialMode == true) {
						bl.TutorialStateCompleted (TutorialState.CatchSpiderCombo);
					}
				}
				colorCombo = false;
				// A colour combo needs more than two of one kind and none of the other counted
				// kinds. Each of the five tests needs a different counter above 2 with the rest at
				// zero, so at most one can match. Freeze flies count as good catches but match
				// none of them.
				if (numFastFlyCaptured > 2 && numFreezeFlyCaptured == 0 && numShieldBugCaptured == 0 && numNormalFlyCaptured == 0 && numNormalFlyTwoCaptured == 0 && numNormalFlyThreeCaptured == 0 && numTimeBugCaptured == 0) {
					colorComboExplosion.ExplodeWithColor (Color.yellow);
					colorCombo = true;
				}
				if (numFastFlyCaptured == 0 && numFreezeFlyCaptured == 0 && numShieldBugCaptured == 0 && numNormalFlyCaptured > 2 && numNormalFlyTwoCaptured == 0 && numNormalFlyThreeCaptured == 0 && numTimeBugCaptured == 0) {
					colorComboExplosion.ExplodeWithColor (new Color (1.0f, 146.0f / 255.0f, 185.0f / 255.0f, 1));
					colorCombo = true;
				}
				if (numFastFlyCaptured == 0 && numFreezeFlyCaptured == 0 && numShieldBugCaptured > 2 && numNormalFlyCaptured == 0 && numNormalFlyTwoCaptured == 0 && numNormalFlyThreeCaptured == 0 && numTimeBugCaptured == 0) {
					colorComboExplosion.ExplodeWithColor (new Color (217.0f / 255.0f, 85.0f / 255.0f, 85.0f / 255.0f, 1));
					colorCombo = true;
				}
				if (numFastFlyCaptured == 0 && numFreezeFlyCaptured == 0 && numShieldBugCaptured == 0 && numNormalFlyCaptured == 0 && numNormalFlyTwoCaptured > 2 && numNormalFlyThreeCaptured == 0 && numTimeBugCaptured == 0) {
					colorComboExplosion.ExplodeWithColor (Color.green);
					colorCombo = true;
				}
				if (numFastFlyCaptured == 0 && numFreezeFlyCaptured == 0 && numShieldBugCaptured == 0 && numNormalFlyCaptured == 0 && numNormalFlyTwoCaptured == 0 && numNormalFlyThreeCaptured > 2 && numTimeBugCaptured == 0) {
					colorComboExplosion.ExplodeWithColor (Color.red);
					colorCombo = true;
				}
				if (colorCombo == true) {
					audioMan.PlayFX (AudioFX.SameColorCombo, 1f);
					if (tutorialMode == true) {
						bl.TutorialStateCompleted (TutorialState.CatchColourCombo);
					}
					frogControl.AwardComboPoints ((int)(numGoodFlyCaptured * colorComboMultiplier * finalPoints));
					DoComboDisplay ((int)(numGoodFlyCaptured * colorComboMultiplier * finalPoints));
					sm.Add ("SameFlyCombos", 1f);
					om.Add ("10ColorCombos", 1);
					om.Add ("15ColorCombos", 1);
					om.Add ("20ColorCombos", 1);
					speedLevel += 2;
					numNormalCombosInARow = 0;
					numColorCombosInARow++;
					FlurryControl.LogEvent ("InGame:ColorCombo", false);
				}
				if (!colorCombo) {
					sm.Add ("Combos", 1f);
					frogControl.AwardComboPoints ((int)(comboPointsAwarded * finalPoints));
					DoComboDisplay ((int)(comboPointsAwarded * finalPoints));
					om.Add ("30NormalCombos", 1);
					om.Add ("50NormalCombos", 1);
					om.Add ("70NormalCombos", 1);
					numNormalCombosInARow++;
					numColorCombosInARow = 0;
					FlurryControl.LogEvent ("InGame:NormalCombo", false);
				}
				// Every third combo in a row earns a chain bonus, at 3, 6, 9 and so on.
				if (numCombosInARow > 0 && numCombosInARow % 3 == 0) {
					AwardChainCombo (numCombosInARow);
				}
				om.SetProgressToObjective ("3ColorCombosInARow", numColorCombosInARow);
				om.SetProgressToObjective ("6ColorCombosInARow", numColorCombosInARow);
				om.SetProgressToObjective ("9ColorCombosInARow", numColorCombosInARow);
				om.SetProgressToObjective ("10CombosInARow", numNormalCombosInARow);
				om.SetProgressToObjective ("20CombosInARow", numNormalCombosInARow);
				om.SetProgressToObjective ("30CombosInARow", numNormalCombosInARow);
				// Sends all the speed changes from this drag to the clock in one call: +1 for the
				// combo, +3 for a spider, +2 for a colour combo and +3 per good time bug. It then
				// restarts the timeout.
				UpdateGameSpeed ();
				ResetComboTimer ();
			}
		}
	}

	/// <summary>
	/// Uses the first display that is not busy. If all are busy, nothing is shown, but the caller
	/// has already awarded the points.
	/// </summary>
	public virtual void DoComboDisplay (int _points)
	{
		for (int i = 0; i < comboReward.Length; i++) {
			if (!comboReward[i].IsActive()) {
				comboReward[i].DoCombo(_points, GetComboTextPosition());
				break;
			}
		}
	}

	public virtual bool NoMissedDrags ()
	{
		return noMissedDrags;
	}

	/// <summary>
	/// Three combos give 3 × 3 + 1 = 10 points in slot 0, and six give 20 in slot 1. At 33 combos
	/// the points would be 110 and are capped at 100, and slot 10 clamps to 9. The caller passes
	/// only multiples of 3, so the slot is never negative.
	/// </summary>
	public virtual void AwardChainCombo (int _numCombos)
	{
		int points = _numCombos * 3 + _numCombos / 3;
		if (points > 100) {
			points = 100;
		}
		int slot = _numCombos / 3 - 1;
		if (slot > 9) {
			slot = 9;
		}
		frogControl.AwardComboPoints (points);
		comboDisplay [slot].ItweenExpand ();
		audioMan.PlayChain (slot);
	}

	/// <summary>
	/// speedLevel is scaled up for the clock, and the clock's return value is scaled back down and
	/// replaces speedLevel. Any limit the clock applies therefore shows up in speedLevel.
	/// </summary>
	public virtual void UpdateGameSpeed ()
	{
		speedLevel = speedClock.SetTargetSpeed (speedLevel * 11.111f) * 0.09f;
	}

	public virtual void ResetComboTimer ()
	{
		runComboTimer = true;
		comboTimeOutTimer = 0;
	}

	/// <summary>
	/// Zeros the per-drag counters. numCapturedFlies returns to 0, so the next drag's captures
	/// overwrite slots from the start.
	/// </summary>
	public virtual void ResetComboData ()
	{
		numNormalFlyCaptured = 0;
		numNormalFlyTwoCaptured = 0;
		numNormalFlyThreeCaptured = 0;
		numFreezeFlyCaptured = 0;
		numFastFlyCaptured = 0;
		numTimeBugCaptured = 0;
		numPowerupFlyCaptured = 0;
		numBadFlyCaptured = 0;
		numGoodFlyCaptured = 0;
		numShieldBugCaptured = 0;
		numIllusionBugCaptured = 0;
		numComboBonusBugCaptured = 0;
		basicComboMultiplier = 0;
		numFlyPositions = 0;
		maxFliesReached = false;
		numCapturedFlies = 0;
		maxCapturedFliesReached = false;
	}

	/// <summary>
	/// Zero to two good catches give 1, three to seven give one less than the count, and eight or
	/// more give double, so 8 gives 16.
	/// </summary>
	public virtual int GetBasicComboMultiplier ()
	{
		int multiplier = 0;
		if (numGoodFlyCaptured == 0) {
			multiplier = 1;
		} else if (numGoodFlyCaptured == 1) {
			multiplier = 1;
		} else if (numGoodFlyCaptured == 2) {
			multiplier = 1;
		} else if (numGoodFlyCaptured == 3) {
			multiplier = 2;
		} else if (numGoodFlyCaptured == 4) {
			multiplier = 3;
		} else if (numGoodFlyCaptured == 5) {
			multiplier = 4;
		} else if (numGoodFlyCaptured == 6) {
			multiplier = 5;
		} else if (numGoodFlyCaptured == 7) {
			multiplier = 6;
		}
		if (numGoodFlyCaptured >= 8) {
			multiplier = numGoodFlyCaptured * 2;
		}
		return multiplier;
	}

	/// <summary>
	/// Anything still riding the tongue is scored and despawned here the same way removeVertex does
	/// it. The captured references are then cut so that later passes skip those slots.
	/// </summary>
	public virtual void clearAll ()
	{
		index = 0;
		bezier.SetNormalTexture ();
		TongueLengthIsAtMaximum = false;
		prevTongueLength = tongueLength;
		tongueLength = 0;
		// Because PrevPosition is reset to the origin, the start vertex added at the end is stored
		// only if it lies at least minMoveDistance from the origin.
		PrevPosition = new Vector3 (0, 0, 0);
		CurrPosition = Vector3.zero;

		Transform fly;
		for (int i = 0; i < capturedFlyArray.Length; i++) {
			if (capturedFlyArray[i] != null) {
				fly = capturedFlyArray[i].getFly();
				if (fly != null) {
					if (fly.tag == "Fly" || fly.tag == "Bug") {
						frogControl.IncrementScore();
					}
					UpdateComboData(fly.gameObject);
					if (fly.tag == "BonusBug") {
						UnityEngine.Object.Destroy(fly.gameObject);
						continue;
					}
					if (fly.name == "FreezeClock") {
						if (tutorialMode == true) {
							bl.TutorialStateCompleted(TutorialState.CatchFreezeClock);
						}
						fly.SendMessage("Sleep");
						continue;
					}
					if (fly.gameObject.active == true) {
						fly.gameObject.SendMessage("FadeOut");
					}
				}
			}
		}
		
		for (int i = 0; i < capturedFlyArray.Length; i++) {
			if (capturedFlyArray[i] != null) {
				capturedFlyArray[i].capturedFly = null;
			}
		}
		
		bezier.RemoveAllPoints ();
		// RetractTongue must already be false, as ResetTongue makes it, or addVertex ignores this
		// point.
		addVertex (tongueFixedStartPos);
	}

	public virtual void EatBugEffect ()
	{
		UnityEngine.Object.Instantiate (eatbugEffect, eatBugPos, Quaternion.identity);
	}

	public virtual bool IsTongueLengthAtMaximum ()
	{
		return TongueLengthIsAtMaximum;
	}

	/// <summary>
	/// Needs at least two vertices. In tip mode only the last five are sampled: with index at 12,
	/// vertices 7 and 11 are checked when the step is 4. The first vertex within _hitDistance wins,
	/// and a hit attaches the object there.
	/// </summary>
	public virtual bool AmIHitByTongue (GameObject _object, float _hitDistance)
	{
		if (index > 1) {
			bool hit = false;
			int hitIndex = 0;
			int i;
			int j;
			if (checkTongueTipOnly == true) {
				
				i = 0;
				if (index < 5) {
					i = 0;
				} else {
					i = index - 5;
				}
				
				for (j = i; j < index; j += checkEveryXVert) {
					if (Vector3.Distance(hitTestArray[j], _object.transform.position) < _hitDistance) {
						hit = true;
						hitIndex = j;
						break;
					}
				}
			} else {
				j = 0;
				for (; j < index; j += checkEveryXVert) {
					if (Vector3.Distance(hitTestArray[j], _object.transform.position) < _hitDistance) {
						hit = true;
						break;
					}
				}
			}
			if (hit == true) {		
				AddMeToTongue(_object, hitIndex);
			}
			return hit;
		}
		return false;
	}

	/// <summary>
	/// Nothing here checks whether the object is already attached. When the array is full,
	/// numCapturedFlies stays on its last slot, so later captures replace that entry.
	/// </summary>
	public virtual void AddMeToTongue (GameObject _flyTransform, int _index)
	{
		CapturedFly cfly = new CapturedFly();
		cfly.setCapturedFly(_flyTransform.transform);
		cfly.setIndex(_index);
		cfly.setTargetPosition(hitTestArray[cfly.getIndex()]);
		capturedFlyArray[numCapturedFlies] = cfly;
		if (numCapturedFlies < capturedFlyArray.Length - 1)
			numCapturedFlies++;
		else
			maxCapturedFliesReached = true;
		if (_flyTransform.tag == "Fly") {
			flyPositions[numFlyPositions] = _flyTransform.transform.position;
			if (numFlyPositions < maxFlyPositions - 1)
				numFlyPositions++;
			else
				maxFliesReached = true;
		}
		// A spider changes the tongue texture and raises the multiplier that DoComboRewards uses
		// for this drag.
		if (_flyTransform.tag == "BonusBug") {
			bezier.SetSpiderTexture ();
			numComboBonusBugCaptured++;
			spiderComboText.DoCombo(_flyTransform.transform.position);
		}
	}

	/// <summary>
	/// The text is placed 2 units to the right at a fixed depth of -7.
	/// </summary>
	public virtual void DoMiniSpiderComboText (Vector3 _pos)
	{
		Vector3 pos = _pos;
		pos.x += 2;
		pos.z = -7.0f;
		for (int i = 0; i < spiderReward.Length; i++) {
			if (!spiderReward[i].IsActive()) {
				spiderReward[i].DoComboMini(pos);
				break;
			}
		}
	}

	public virtual bool noMoreVerts ()
	{
		return (index == 0) ? true : false;
	}

	/// <summary>
	/// With 40 vertices and 10 curve points, the rate is 4, so removeVertex drops one curve point
	/// for every four vertices.
	/// </summary>
	public virtual void doRetractTongue ()
	{
		RetractTongue = true;
		indexCount = index;
		if (bezier.GetNumPoints() > 0)
			bezierRemoveRate = indexCount / bezier.GetNumPoints();
		else
			bezierRemoveRate = 0;
		bezierRemoveCounter = 0;
		fliesSwallowed = 0;
		audio.pitch = 0;

	}

	/// <summary>
	/// Gives the angle of the last tongue segment in degrees (57.29578 per radian). The direction
	/// flips while retracting. With fewer than two vertices there is no segment, and it is 0.
	/// </summary>
	public virtual float GetTongueAngle ()
	{
		if (index < 2) {
			return 0;
		}
		float tongueAngle = 0;
		float vertX;
		float vertY;
		float vert2X;
		float vert2Y;
		if (!RetractTongue) {
			vertX = hitTestArray [index - 2].x;
			vertY = hitTestArray [index - 2].y;
			vert2X = hitTestArray [index - 1].x;
			vert2Y = hitTestArray [index - 1].y;
			tongueAngle = Mathf.Atan2 (vert2Y - vertY, vert2X - vertX) * Mathf.Rad2Deg;
		} else {
			vertX = hitTestArray [index - 1].x;
			vertY = hitTestArray [index - 1].y;
			vert2X = hitTestArray [index - 2].x;
			vert2Y = hitTestArray [index - 2].y;
			tongueAngle = Mathf.Atan2 (vert2Y - vertY, vert2X - vertX) * Mathf.Rad2Deg;
		}
		return tongueAngle;
	}

	/// <summary>
	/// A new tongue is allowed only when none is out and no finger is on the screen.
	/// </summary>
	public virtual bool canShootTongue ()
	{
		return (index == 0 && Input.touchCount == 0) ? true : false;
	}

	/// <summary>
	/// Scans every stored vertex. It returns Vector3.zero when there are none or all are 9999.99 or
	/// more away. The argument is unboxed as Vector3, so any other type throws.
	/// </summary>
	public virtual Vector3 GetClosestTonguePoint (object _position)
	{
		Vector3 closestPos = Vector3.zero;
		float closestDist = 9999.99F;
		for (int i = 0; i < index; i++) {
			float dist = Vector3.Distance (hitTestArray [i], (Vector3)_position);
			if (dist < closestDist) {
				closestPos = hitTestArray [i];
				closestDist = dist;
			}
		}
		return closestPos;
	}


	/// <summary>
	/// 3725 seconds gives 1 hour, 2 minutes and 5 seconds, each padded to two digits. Only minutes
	/// and seconds go into the result, "02:05".
	/// </summary>
	public virtual string GetFormattedTime (int _timePlayedInSeconds)
	{
		string strTime = null;
		int hours;
		int minutes;
		int seconds;
		string strHours = null;
		string strMinutes = null;
		string strSeconds = null;
		hours = _timePlayedInSeconds / 3600 % 60;
		minutes = _timePlayedInSeconds / 60 % 60;
		seconds = _timePlayedInSeconds % 60 % 60;
		if (hours < 10) {
			strHours = "0" + hours + ":";
		} else {
			strHours = string.Empty + hours + ":";
		}
		if (minutes < 10) {
			strMinutes = "0" + minutes + ":";
		} else {
			strMinutes = string.Empty + minutes + ":";
		}
		if (seconds < 10) {
			strSeconds = "0" + seconds;
		} else {
			strSeconds = string.Empty + seconds;
		}
		strTime = strMinutes + strSeconds;
		return strTime;
	}
}
