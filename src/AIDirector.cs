/*
 * Hands out pooled enemy objects and paces waves, swarms and formations for the game modes. Start
 * reads tutorial flags from PlayerPrefs, fills one pool per enemy type and sizes the timer GUI.
 * setState picks a mode and calls InitLevel, which fills waveData with each wave's good fraction
 * and fly total. Every spawn path (Spawn, spawnFly, FormationSpawn, SpawnPair) gets its object
 * from getFly, which reuses an inactive pooled fly or grows that pool and retries. LevelEnded
 * advances currentWaveNum, rescales the health drop rate, clears per-wave counters and swaps
 * aiState between 0 and 1.
 */
using UnityEngine;
using UnityScript.Lang;
 
[System.Serializable]
public class AIDirector : MonoBehaviour {

	public float chancetoSpawnFly = 0.1f;

	public FrogControl frogControl;
	public float bugOrFlyChance = 0.8f;

	public float maxNoSpawnTime = 5;
	public float NoSpawnTimeTimer;

	public float maxRandomSpawnRate = 0.01f;

	public TongueControl tongueControl;
	public float chanceFormationSpawns = 0.2f;

	public GameObject normalFly;
	public GameObject normalFlyTwo;
	public GameObject normalFlyThree;
	public GameObject fastFly;
	public GameObject freezeFly;
	public GameObject powerupFly;
	public GameObject splitFly;
	public GameObject babySplitFly;
	public GameObject shieldFly;
	public GameObject normalFish;
	public GameObject underwaterFly;
	public GameObject badFly;

	public int defaultSwarmAmount = 30;
	
	public bool canStartGame;
	
	
	
	public float numWaves = 10;
	/// <summary>
	/// One entry per wave, built by InitLevel: x is the good fraction, y is 1 - x, and z is the fly
	/// total that spawnFly compares totalFlies against.
	/// </summary>
	public Vector3[] waveData;
	
	
	public float FirstWaveGoodPercent = 1;
	public float LastWaveGoodPercent = 0.3f;
	
	public float FirstWaveTotalFlies = 20;
	public float LastWaveTotalFlies = 40;
	
	/// <summary>
	/// Kept as a float but cast to int to index waveData; LevelEnded wraps it back to 0 when it
	/// reaches numWaves.
	/// </summary>
	public float currentWaveNum;
	/// <summary>
	/// SpawnPair adds to these two counters; LevelEnded sets both back to 0 at the end of each
	/// wave.
	/// </summary>
	public float currentWaveGoodFlies;
	public float currentWaveBadFlies;
	
	
	public float minTimeToPurchase;
	public float maxTimeToPurchase;
	public float purchaseTimeReductionPerLevel;
	
	
	public float purchaseTimer;
	public float nextPurchaseTime;
	
	
	/// <summary>
	/// spawnFly ends the wave instead of spawning once this exceeds the current wave's z;
	/// LevelEnded resets it to 0.
	/// </summary>
	public float totalFlies;
	
	
	public float goodPercent;
	
	
	public bool playWaveOneMessage = true;
	
	/// <summary>
	/// LevelEnded sets waveGapTimer to 0 and doWaveGap to true at the end of each wave.
	/// </summary>
	public float waveGapTimer;
	public float waveGapDuration;
	public bool doWaveGap;
	
	
	/// <summary>
	/// Set by spawnSwarm and consumed by ProcessSwarm, which clears it once swarmCount reaches
	/// swarmAmount.
	/// </summary>
	public bool doSwarm;
	public float swarmTimer;
	public float swarmSpawnGap = 0.1f;
	public int swarmAmount = 10;

	public int swarmCount;
	 
	/// <summary>
	/// 99 until setState runs; setState uses 0 for endless, 2 for arcade and 3 for story, and
	/// LevelEnded flips 0 and 1. In state 2 SpawnPair makes every fly good.
	/// </summary>
	public int aiState = 99;
	
	public string aiStateName;
	
	public GameObject formationOne;
	public GameObject formationTwo;
	public GameObject formationThree;
	public GameObject formationFour;
	
	/// <summary>
	/// ControlFormations overwrites this with a lerp from formationFlightSpeedMin to
	/// formationFlightSpeedMax by wave progress, so with these defaults it goes from 9 toward 5 as
	/// the waves advance.
	/// </summary>
	public float formationFlightSpeed = 8.0f;
	public float formationFlightSpeedMin = 9.0f;
	public float formationFlightSpeedMax = 5.0f;
	
	/// <summary>
	/// Picks the prefab for the next formation (0 to 3) and cycles back to 0 after 3.
	/// </summary>
	public int currentFormation;
	public bool initFormation;
	
	public GameObject flightPath;
	
	public int currentTotal;
	/// <summary>
	/// Number of flies one formation spawns, one every formationDuration seconds.
	/// </summary>
	public int formationTotal = 30;
	
	public float formationTimer;
	public float formationDuration = 0.1f;
	
	public bool finishedFormationSpawn;
	
	
	public int miniFormationType;
	
	public float minTimeToSpawnMiniFormation = 5;
	public float maxTimeToSpawnMiniFormation = 10;
	public float miniFormationTimer;
	public float miniFormationNextSpawnTime;

	/// <summary>
	/// LevelEnded overwrites this each wave with a lerp between minHealthDropRate and
	/// maxHealthDropRate.
	/// </summary>
	public float healthDropRateIncreaseAmount = 0.01f;
	public float minHealthDropRate = 0.05f;
	public float maxHealthDropRate = 10.0f;

	public float worldColour = 0;

	/// <summary>
	/// Set to arcadeModeTimeLimit when arcade starts; addTime adds to it.
	/// </summary>
	public float levelTimer;
	public float arcadeModeTimeLimit = 90.0f;
	
	public GameControl gameControl;
	
	public GUIStyle timerStyle;
	public int timerXPos;
	public int timerYPos;
	public int timerWidth;
	public Font smallFont;
	public Font bigFont;
	public int timerHeight;
	
	
	
	/// <summary>
	/// UnityScript Arrays of pooled GameObjects, one per enemy type. getFly reads a FlyControl from
	/// each entry, so every pooled prefab must carry one.
	/// </summary>
	public Array normalFlyPool;
	public Array normalFlyTwoPool;
	public Array normalFlyThreePool;
	public Array fastFlyPool;
	public Array freezeFlyPool;
	public Array powerupFlyPool;
	
	public Array splitFlyPool;
	public Array babySplitFlyPool;
	
	public Array shieldFlyPool;
	
	public Array normalFishPool;
	public Array underwaterFlyPool;
	
	public Array badFlyPool;
	
	
	/// <summary>
	/// Starting counts that InitPools creates; with these defaults the twelve pools hold 100
	/// objects in all.
	/// </summary>
	public int normalFlyPoolSize = 15;
	public int normalFlyTwoPoolSize = 15;
	public int normalFlyThreePoolSize = 15;
	public int fastFlyPoolSize = 10;
	public int freezeFlyPoolSize = 3;
	public int powerupFlyPoolSize = 5;
	
	public int splitFlyPoolSize = 10;
	public int babySplitFlyPoolSize = 16;
	
	public int shieldFlyPoolSize = 2;
	
	public int normalFishPoolSize = 2;
	public int underwaterFlyPoolSize = 2;
	
	public int badFlyPoolSize = 5;
	
	public int maxFlies = 150;
	/// <summary>
	/// IncreasePools adds this many objects per call for most types and twice as many for fish and
	/// underwater flies. getFly's retry needs it to be positive.
	/// </summary>
	public int poolIncrementAmount = 1;
	
	public float totalTimer;
	
	public int splitFlyCounter;
	
	public bool bLevelTimerRunning = true;
	
	
	/// <summary>
	/// PlayerPrefs keys for the tutorial flags; a stored 1 means the tutorial is shown.
	/// </summary>
	public string showControlsTutorial = "idt.show_controls_tutorial";
	public string showFishTutorial = "idt.show_fish_tutorial";
	public string showUnderwaterTutorial = "idt.show_underwater_tutorial";
	
	public string showNormalTutorial = "idt.show_normal_tutorial";
	public string showFastTutorial = "idt.show_fast_tutorial";
	public string showShieldTutorial = "idt.show_shield_tutorial";
	public string showSplitTutorial = "idt.show_split_tutorial";
	
	public string showBadTutorial = "idt.show_bad_tutorial";

	public string showPowerupTutorial = "idt.show_powerup_tutorial";
	
	public bool bshowControlsTutorial;
	public bool bshowFishTutorial;
	public bool bshowUnderwaterTutorial;
	
	public bool bshowNormalTutorial;
	public bool bshowFastTutorial;
	public bool bshowShieldTutorial;
	public bool bshowSplitTutorial;
	
	public bool bshowBadTutorial;
	
	public bool bshowPowerupTutorial;
	
	
	public bool tutorialIsPlaying;
	public bool bResetTutorialState;
	
	
	/// <summary>
	/// InitFly reads this each time a fly is handed out, so changing it affects only flies fetched
	/// afterwards.
	/// </summary>
	public bool enableTrails = true;



	public virtual void Start () {
		
		
		// Tutorial flags are loaded first, then the pools are built, then the first mini-formation
		// delay is picked.
		LoadTutorialState();
		InitPools();
		ResetFormationTimer();
		
		// set timer style properties based on the screen resolution
		if(Screen.width > 480)
		{
			timerStyle.font = bigFont;
			timerXPos = 725;
			timerYPos = 10;
			timerWidth = 250;
			timerHeight = 50;
		}
		else
		{
			timerStyle.font = smallFont;
			timerXPos = 350;
			timerYPos = 5;
			timerWidth = 150;
			timerHeight = 25;
		}
		
	}



	public virtual void EnableTrails()
	{
		enableTrails = true;
	}
	
	
	
	public virtual void DisableTrails()
	{
		enableTrails = false;
	}



	/// <summary>
	/// Every pooled object is destroyed before the lists are emptied, because the loops above walk
	/// those same lists. After this call every pool has length 0.
	/// </summary>
	public virtual void ClearPools()
	{
		
		foreach (GameObject fly in normalFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in normalFlyTwoPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in normalFlyThreePool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in fastFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in freezeFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in splitFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in babySplitFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in powerupFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in shieldFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in normalFishPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in underwaterFlyPool)
		{
			Destroy(fly);
		}
		
		foreach (GameObject fly in badFlyPool)
		{
			Destroy(fly);
		}
		
		normalFlyPool.Clear();
		normalFlyTwoPool.Clear();
		normalFlyThreePool.Clear();
		fastFlyPool.Clear();
		freezeFlyPool.Clear();
		splitFlyPool.Clear();
		babySplitFlyPool.Clear();
		powerupFlyPool.Clear();
		shieldFlyPool.Clear();
		normalFishPool.Clear();
		underwaterFlyPool.Clear();
		badFlyPool.Clear();
		
	}



	
	/// <summary>
	/// Adds objects only to the pool whose type name matches; an unknown name adds nothing. With
	/// poolIncrementAmount 1, "NormalFly" adds one object and "NormalFish" adds two.
	/// </summary>
	public virtual void IncreasePools(string _enemyType)
	{
		int i = 0;
		GameObject fly = null;
		
		// Same spawn position that InitPools uses for new pool objects.
		Vector3 pos = new Vector3(-50, 50, 0);
		
		
		
		if(_enemyType == "NormalFly")
		{
			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(normalFly, pos, Quaternion.identity);
				// The name is set to the type string because Spawn checks gm.name to decide a
				// fly's alignment.
				fly.name = "NormalFly";
				normalFlyPool.Add(fly);
			}
		}//end if normalfly
		
		
		if(_enemyType == "NormalFlyTwo")
		{
			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(normalFlyTwo, pos, Quaternion.identity);
				fly.name = "NormalFlyTwo";
				normalFlyTwoPool.Add(fly);
			}
		}//end if normalfly
		
		
		if(_enemyType == "NormalFlyThree")
		{
			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(normalFlyThree, pos, Quaternion.identity);
				fly.name = "NormalFlyThree";
				normalFlyThreePool.Add(fly);
			}
		}//end if normalfly
		
		
		if(_enemyType == "FastFly")
		{
			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(fastFly, pos, Quaternion.identity);
				fly.name = "FastFly";
				fastFlyPool.Add(fly);
			}
		}//end if fastfly

		
		if(_enemyType == "FreezeFly")
		{

			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(freezeFly, pos, Quaternion.identity);
				fly.name = "FreezeFly";
				freezeFlyPool.Add(fly);
			}
		}//end if freezefly

		
		if(_enemyType == "SplitFly")
		{

			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				fly = (GameObject)Instantiate(splitFly, pos, Quaternion.identity);
				fly.name = "SplitFly";
				splitFlyPool.Add(fly);
			}
		}//end if splitfly
		
		
		if(_enemyType == "BabySplitFly")
		{

			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				fly = (GameObject)Instantiate(babySplitFly, pos, Quaternion.identity);
				fly.name = "BabySplitFly";
				babySplitFlyPool.Add(fly);
			}
		}//end if babysplitfly
		
		
		if(_enemyType == "PowerupFly")
		{

			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(powerupFly, pos, Quaternion.identity);
				fly.name = "PowerupFly";
				powerupFlyPool.Add(fly);
			}
		}//end if powerupfly
		
		
		if(_enemyType == "ShieldFly")
		{

			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(shieldFly, pos, Quaternion.identity);
				fly.name = "ShieldFly";
				shieldFlyPool.Add(fly);
			}
		}//end if shieldfly
		
		
		if(_enemyType == "NormalFish")
		{
			for(i = 0; i < (poolIncrementAmount * 2); i++)
			{
				fly = (GameObject)Instantiate(normalFish, pos, Quaternion.identity);
				fly.name = "NormalFish";
				// Only the fish and underwater objects made here start deactivated; the other
				// types keep their prefab's active state.
				fly.SetActiveRecursively(false);
				normalFishPool.Add(fly);
			}
		}//end if normalfish
		
		
		if(_enemyType == "UnderwaterFly")
		{
			for(i = 0; i < (poolIncrementAmount * 2); i++)
			{
				fly = (GameObject)Instantiate(underwaterFly, pos, Quaternion.identity);
				fly.name = "UnderwaterFly";
				fly.SetActiveRecursively(false);
				underwaterFlyPool.Add(fly);
			}
		}//end if underwaterfly
		
		
		if(_enemyType == "BadFly")
		{
			for(i = 0; i < (poolIncrementAmount * 1); i++)
			{
				
				fly = (GameObject)Instantiate(badFly, pos, Quaternion.identity);
				fly.name = "BadFly";
				badFlyPool.Add(fly);
			}
		}//end if badfly

	}



	
	/// <summary>
	/// Adds up the lengths of all twelve pools, active and inactive objects alike; InitPools reads
	/// a non-zero total to mean objects already exist.
	/// </summary>
	public virtual int getTotalEnemyBufferCount()
	{
		return normalFlyPool.length +
			normalFlyTwoPool.length +
			normalFlyThreePool.length +
			fastFlyPool.length +
			freezeFlyPool.length +
			splitFlyPool.length +
			babySplitFlyPool.length +
			powerupFlyPool.length +
			shieldFlyPool.length +
			normalFishPool.length +
			underwaterFlyPool.length +
			badFlyPool.length;
	}
	



	/// <summary>
	/// Creates any missing list, then destroys and clears whatever the pools already hold, so
	/// calling this again rebuilds each pool at its configured size and does not add to the old
	/// contents.
	/// </summary>
	public virtual void InitPools()
	{
		
		if(normalFlyPool == null) normalFlyPool = new Array();
		if(normalFlyTwoPool == null) normalFlyTwoPool = new Array();
		if(normalFlyThreePool == null) normalFlyThreePool = new Array();
		if(fastFlyPool == null) fastFlyPool = new Array();
		if(freezeFlyPool == null) freezeFlyPool = new Array();
		if(splitFlyPool == null) splitFlyPool = new Array();
		if(babySplitFlyPool == null) babySplitFlyPool = new Array();
		if(powerupFlyPool == null) powerupFlyPool = new Array();
		if(shieldFlyPool == null) shieldFlyPool = new Array();
		if(normalFishPool == null) normalFishPool = new Array();
		if(underwaterFlyPool == null) underwaterFlyPool = new Array();
		if(badFlyPool == null) badFlyPool = new Array();
		
		
		// Without this step a second call would leave the old objects in the lists and add a full
		// new set on top.
		if((getTotalEnemyBufferCount() > 0))
		{
			ClearPools();
		}
		
		int i = 0;
		GameObject fly = null;
		
		Quaternion flyRotation = new Quaternion();
		flyRotation.eulerAngles = new Vector3(270, 180, 0);
		
		Vector3 pos = new Vector3(-50, 50, 0);
		
		
		for(i = 0; i < normalFlyPoolSize; i++)
		{
			
			fly = (GameObject)Instantiate(normalFly, pos, Quaternion.identity);
			fly.name = "NormalFly";
			normalFlyPool.Add(fly);
		}
		
		
		for(i = 0; i < normalFlyTwoPoolSize; i++)
		{
		 	
			fly = (GameObject)Instantiate(normalFlyTwo, pos, Quaternion.identity);
			fly.name = "NormalFlyTwo";
			normalFlyTwoPool.Add(fly);
		}
		
		
		for(i = 0; i < normalFlyThreePoolSize; i++)
		{
		 	
			fly = (GameObject)Instantiate(normalFlyThree, pos, Quaternion.identity);
			fly.name = "NormalFlyThree";
			normalFlyThreePool.Add(fly);
		}

		
		
		for(i = 0; i < fastFlyPoolSize; i++)
		{
			
			fly = (GameObject)Instantiate(fastFly, pos, Quaternion.identity);
			fly.name = "FastFly";
			fastFlyPool.Add(fly);
		}


		for(i = 0; i < freezeFlyPoolSize; i++)
		{
		 	
			fly = (GameObject)Instantiate(freezeFly, pos, Quaternion.identity);
			fly.name = "FreezeFly";
			freezeFlyPool.Add(fly);
		}

		
		for(i = 0; i < splitFlyPoolSize; i++)
		{
			fly = (GameObject)Instantiate(splitFly, pos, Quaternion.identity);
			fly.name = "SplitFly";
			// Split flies are the only type this method creates deactivated.
			fly.SetActiveRecursively(false);
			splitFlyPool.Add(fly);
		}
		
		for(i = 0; i < babySplitFlyPoolSize; i++)
		{
			fly = (GameObject)Instantiate(babySplitFly, pos, Quaternion.identity);
			fly.name = "BabySplitFly";
			babySplitFlyPool.Add(fly);
		}


	
		for(i = 0; i < powerupFlyPoolSize; i++)
		{
			
			fly = (GameObject)Instantiate(powerupFly, pos, Quaternion.identity);
			fly.name = "PowerupFly";
			powerupFlyPool.Add(fly);
		}
		
		
		for(i = 0; i < shieldFlyPoolSize; i++)
		{
		 	
			fly = (GameObject)Instantiate(shieldFly, pos, Quaternion.identity);
			fly.name = "ShieldFly";
			shieldFlyPool.Add(fly);
		}
		
		
		for(i = 0; i < normalFishPoolSize; i++)
		{
			fly = (GameObject)Instantiate(normalFish, pos, Quaternion.identity);
			fly.name = "NormalFish";
			normalFishPool.Add(fly);
		}
		
		
		for(i = 0; i < underwaterFlyPoolSize; i++)
		{
			fly = (GameObject)Instantiate(underwaterFly, pos, Quaternion.identity);
			fly.name = "UnderwaterFly";
			underwaterFlyPool.Add(fly);
		}

		
		for(i = 0; i < badFlyPoolSize; i++)
		{
			
			fly = (GameObject)Instantiate(badFly, pos, Quaternion.identity);
			fly.name = "BadFly";
			badFlyPool.Add(fly);
		}
	}//end initpools





	/// <summary>
	/// Returns null for a name outside the twelve known types, before any pool is touched. For a
	/// known type it scans that pool in order and takes the first object whose FlyControl reports
	/// inactive.
	/// </summary>
	public virtual GameObject getFly(string _flyType)
	{

		if(_flyType != "NormalFly" &&
			_flyType != "NormalFlyTwo" &&
			_flyType != "NormalFlyThree" &&
			_flyType != "FastFly" && 
			_flyType != "FreezeFly" && 
			_flyType != "SplitFly" && 
			_flyType != "BabySplitFly" && 
			_flyType != "PowerupFly" && 
			_flyType != "ShieldFly" && 
			_flyType != "NormalFish" && 
			_flyType != "UnderwaterFly" && 
			_flyType != "BadFly")
		{
			
			return null;
		}
		else
		{
			
			FlyControl flyControl;



			if(_flyType == "NormalFly")
			{
				foreach(GameObject fly in normalFlyPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					// Marking the fly active before InitFly means a later scan skips it even if it
					// has not appeared in the scene yet.
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
				}
			}//end if normalfly




			if(_flyType == "NormalFlyTwo")
			{
				foreach(GameObject fly in normalFlyTwoPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
				}
			}//end if normalfly
			
			
			if(_flyType == "NormalFlyThree")
			{
				foreach(GameObject fly in normalFlyThreePool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
				}
			}//end if normalfly




			if(_flyType == "FastFly")
			{
				foreach(GameObject fly in fastFlyPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
				}
			}//end if fastfly



	
			if(_flyType == "FreezeFly")
			{

				foreach(GameObject fly in freezeFlyPool)
				{

					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
					
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
			}//end if freezefly
			
			
			
			
			if(_flyType == "SplitFly")
			{
				
				foreach(GameObject fly in splitFlyPool)
				{
					
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
				
			}//end if splitfly
			
			
			
			if(_flyType == "BabySplitFly")
			{
				
				foreach(GameObject fly in babySplitFlyPool)
				{
					
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
				
			}//end if babysplitfly
			
			
			
			
			
			if(_flyType == "PowerupFly")
			{

				foreach(GameObject fly in powerupFlyPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
					
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
				}
			}//end if powerupfly
			
			
			
			
			if(_flyType == "ShieldFly")
			{

				foreach(GameObject fly in shieldFlyPool)
				{ 
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
					
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
			}//end if shieldfly
			
			
			
			
			if(_flyType == "NormalFish")
			{
				foreach(GameObject fly in normalFishPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
					
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
			}//end if normalfish
			
			
			
			
			if(_flyType == "UnderwaterFly")
			{
				foreach(GameObject fly in underwaterFlyPool)
				{
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
					
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);
						return fly;
					}
					
				}
				
				
			}//end if underwaterfly



	
			if(_flyType == "BadFly")
			{
				
				foreach(GameObject fly in badFlyPool)
				{
					
					
					flyControl = (FlyControl)fly.GetComponent(typeof(FlyControl));
	
	
					if(!flyControl.IsActive())
					{
						flyControl.SetActive(true);
						InitFly(flyControl);

						return fly;
					}
				}
				
			
			}//end if badfly
			
			
			
			// Every object in the pool is in use, so the pool grows and the method calls itself
			// again. The retry returns once a newly added object reports inactive.
			IncreasePools(_flyType);
			GameObject newFly = getFly(_flyType);
			return newFly;
		}

	}





	/// <summary>
	/// Applies the current trail setting first and then calls PreInit on the fly.
	/// </summary>
	public virtual void InitFly(FlyControl _fly)
	{
	
		if(enableTrails)
		{
			_fly.EnableTrail();
		}
		else
		{
			_fly.DisableTrail();
		}
		
		_fly.PreInit();
	}
	





	/// <summary>
	/// Flips bLevelTimerRunning on each call, so two calls restore the original state.
	/// </summary>
	public virtual void toggleLevelTimer()
	{
		bLevelTimerRunning = !bLevelTimerRunning;
	}
	
	
	
	/// <summary>
	/// A negative value takes time away from levelTimer.
	/// </summary>
	public virtual void addTime(float _seconds)
	{
		levelTimer += _seconds;
	}
	

	
	/// <summary>
	/// Arcade mode only advances any running swarm through ControlFlySpawning.
	/// </summary>
	public virtual void DoArcadeMode()
	{
		ControlFlySpawning();
	}
	

	
	/// <summary>
	/// Copies the settings into the fields, then rebuilds waveData. Example with 10 waves, good 1
	/// to 0.3 and flies 20 to 40: wave 0 gets x 1 and z 20, wave 5 gets x 0.65 and z 30, and wave 9
	/// gets x 0.37 and z 38.
	/// </summary>
	public virtual void InitLevel(float _numWaves, float _firstWaveGoodPercent, float _lastWaveGoodPercent, float _firstWaveTotalFlies, float _lastWaveTotalFlies, float _minTimeToPurchase, float _maxTimeToPurchase)
	{
		
		numWaves = _numWaves;
		FirstWaveGoodPercent = _firstWaveGoodPercent;
		LastWaveGoodPercent = _lastWaveGoodPercent;
		FirstWaveTotalFlies = _firstWaveTotalFlies;
		LastWaveTotalFlies = _lastWaveTotalFlies;
		minTimeToPurchase = _minTimeToPurchase;
		maxTimeToPurchase = _maxTimeToPurchase;
		
		if(waveData != null) waveData = null;
		// numWaves should be a whole positive number, since the array length is its truncated
		// value while the loop below runs for every i below numWaves.
		waveData = new Vector3[(int) _numWaves];
				
		for(float i = 0; i < numWaves; i+= 1)
		{
			
			// t is i / numWaves, which tops out at (numWaves - 1) / numWaves, so even the last
			// wave stops short of the Last* values.
			float goodPercent = Mathf.Lerp(_firstWaveGoodPercent, _lastWaveGoodPercent, i / _numWaves);
			waveData[(int) i].x = goodPercent;
			waveData[(int) i].y = 1 - goodPercent;
			
			waveData[(int) i].z = Mathf.Lerp(_firstWaveTotalFlies, _lastWaveTotalFlies, i / _numWaves);
		}
		
		purchaseTimer = 0;
		// Float Random.Range includes both ends, so the first purchase delay lies between the min
		// and max times.
		nextPurchaseTime = Random.Range(_minTimeToPurchase, _maxTimeToPurchase);
		
		currentWaveNum = 0;
		
		// LevelEnded subtracts this from both purchase times at the end of every wave. With a min
		// time of 5 and 10 waves, that is 0.5 per wave.
		purchaseTimeReductionPerLevel = (_minTimeToPurchase / _numWaves);
		
	}







	/// <summary>
	/// Runs every frame. The first call after a reset builds the flight path prefab; later calls
	/// spawn one fly per formationDuration until formationTotal is reached. After that it waits for
	/// the level to empty, then ends the wave.
	/// </summary>
	public virtual void ControlFormations()
	{
		
		if(!initFormation)
		{
			
			int rRand = currentFormation;
			
			if(rRand == 0)
			{
				flightPath = (GameObject)Instantiate(formationOne, Vector3.zero, Quaternion.identity);
			}
			else if(rRand == 1)
			{
				flightPath = (GameObject)Instantiate(formationTwo, Vector3.zero, Quaternion.identity);
			}
			else if(rRand == 2)
			{
				flightPath = (GameObject)Instantiate(formationThree, Vector3.zero, Quaternion.identity);
			}
			else if(rRand == 3)
			{
				flightPath = (GameObject)Instantiate(formationFour, Vector3.zero, Quaternion.identity);
			}

			
			// currentWaveNum / numWaves goes from 0 on the first wave toward 1, which moves the
			// speed from formationFlightSpeedMin toward formationFlightSpeedMax.
			float waveProgress = currentWaveNum / numWaves;
			formationFlightSpeed = Mathf.Lerp(formationFlightSpeedMin, formationFlightSpeedMax, waveProgress);
			

			currentFormation+=1;
			
			// Wraps the cycle so formations go 0, 1, 2, 3, 0.
			if(currentFormation > 3) currentFormation = 0;
			
			initFormation = true;
		}
		
		
		
		
		if(!finishedFormationSpawn)
		{
			formationTimer+= Time.deltaTime;
			
			if(formationTimer > formationDuration)
			{
				// The timer is set to 0 rather than reduced, so leftover time is dropped. At most
				// one fly spawns per frame, and slow frames stretch the gap.
				formationTimer = 0;
				
				
				// With formationTotal 30, index 6 is the one powerup, indices 0, 3, 9 and so on up
				// to 27 give 9 normal flies, and the other 20 are fast.
				if(currentTotal == 6)
				{
					FormationSpawn("PowerupFly", flightPath, true, formationFlightSpeed);
				}
				else if(currentTotal % 3 == 0)
				{
					FormationSpawn("NormalFly", flightPath, true, formationFlightSpeed);
				}
				else
				{
					FormationSpawn("FastFly", flightPath, true, formationFlightSpeed);
				}

				currentTotal+=1;
				
				if(currentTotal >= formationTotal)
				{
					finishedFormationSpawn = true;
					currentTotal = 0;
					formationTimer = 0;
				}
			}
			
		}
		else
		{
			// The next formation starts only after BugsOnLevel finds no active tagged objects.
			// Clearing both flags makes the next call build a new flight path.
			if(BugsOnLevel() == 0)
			{
				LevelEnded();
				finishedFormationSpawn = false;
				initFormation = false;
			}
		}


		// Runs on every call, so a swarm keeps advancing during formation spawning and while
		// waiting for the level to clear.
		ProcessSwarm();
	}//end control Formations





	public virtual void ControlFlySpawning()
	{

		ProcessSwarm();
	}



	/// <summary>
	/// Spawns two NormalFly objects that share one orientation flag and one alignment roll. With
	/// the same seed, the second fly's last Init argument is 5 higher than the first's.
	/// </summary>
	public virtual void SpawnPair()
	{
		Quaternion flyRotation = new Quaternion();
		flyRotation.eulerAngles = new Vector3(270f, 180f, 0f);
	

		GameObject gm = null;

		bool orientationFlag = false;
		
		float typeChance = Random.value;
		
		float orientationRand = Random.value;
		// Each orientation comes up half the time, and it is shared by both flies.
		if(orientationRand < 0.5f) orientationFlag = true;
		
		
		// Integer Random.Range leaves out its upper bound, so seed is 1 to 30.
		int seed = Random.Range(1, 31);
	
		gm = getFly("NormalFly");
		
		if(gm == null) return;
		
		FlyControl fc = gm.GetComponent("FlyControl") as FlyControl;
			 
		if(orientationFlag == true)
		{
			fc.Init(true, 0, 0, 6, -20, seed - 5);
		}
		else
		{
			fc.Init(false, 0, 0, 6, 70, seed);
		}
		
		// In arcade state both flies are good. In other states one roll decides both: below 0.5
		// both are good, otherwise both are bad.
		if(aiState == 2)
		{
			fc.setAlignment("good");
			currentWaveGoodFlies+=1;
		}
		else
		{
			if(!(typeChance >= 0.5f))
			{
				fc.setAlignment("good");
				currentWaveGoodFlies+=1;
			}
			else
			{
				
				fc.setAlignment("bad");
				currentWaveBadFlies+=1;
			}
		}
		
		
		
		
		
		// If this second fetch returns null, the first fly stays spawned and counted.
		gm = getFly("NormalFly");
		
		if(gm == null) return;
		
		fc = gm.GetComponent("FlyControl") as FlyControl;
			 
		if(orientationFlag == true)
		{
			fc.Init(true, 0, 0, 6, -20, seed);
		}
		else
		{
			fc.Init(false, 0, 0, 6, 70, seed + 5);
		}
		
		if(aiState == 2)
		{
			fc.setAlignment("good");
			currentWaveGoodFlies+=1;
		}
		else
		{
			if(!(typeChance >= 0.5f))
			{
				fc.setAlignment("good");
				currentWaveGoodFlies+=1;
			}
			else
			{
				
				fc.setAlignment("bad");
				currentWaveBadFlies+=1;
			}
		}
		
		
		
		
		
	}
	



	/// <summary>
	/// Picks a random delay between the min and max mini-formation times and restarts the count
	/// toward it.
	/// </summary>
	public virtual void ResetFormationTimer()
	{
		miniFormationNextSpawnTime = Random.Range(minTimeToSpawnMiniFormation, maxTimeToSpawnMiniFormation);
		miniFormationTimer = 0;
 	}



	
	/// <summary>
	/// Called each frame. It spawns one swarm fly each time swarmTimer passes swarmSpawnGap; with
	/// gap 0.1 and amount 10 the swarm lasts just over a second.
	/// </summary>
	public virtual void ProcessSwarm()
	{
	 
		if(doSwarm)
		{
			swarmTimer+= Time.deltaTime;
			
			if(swarmTimer > swarmSpawnGap)
			{
				swarmTimer = 0;
				swarmCount+=1;
				// Passing -1 makes spawnFly skip its wave-total check, so a swarm can spawn past
				// the current wave's fly total.
				spawnFly(-1);
				
				// The count is increased before this check, so a swarm of swarmAmount spawns
				// swarmAmount flies.
				if(swarmCount >= swarmAmount)
				{
					doSwarm = false;
					swarmCount = 0;
					swarmTimer = 0;
				}
			}
		}
		
	}



	/// <summary>
	/// Always switches to story state whatever _canStart is; the flag is only stored.
	/// </summary>
	public virtual void startGame(bool _canStart)
	{
		canStartGame = _canStart;
		
		setState("story");
		totalTimer = 0;
		splitFlyCounter = 0;
	}
	
	/// <summary>
	/// Deactivates every active object tagged Bug or Fly, including their children; the pool lists
	/// still hold them.
	/// </summary>
	public virtual void DeactivateAllFlies()
	{
		
		Debug.Log("Please Dont Use ME");
		
		GameObject[] bugs = GameObject.FindGameObjectsWithTag("Bug");
		foreach (GameObject go in bugs)
				if (go.active == true) go.SetActiveRecursively(false);
			
			
	
			GameObject[] flies = GameObject.FindGameObjectsWithTag("Fly");
			foreach (GameObject go in flies)
				if (go.active == true) go.SetActiveRecursively(false);
	}



	/// <summary>
	/// Each known mode sets aiState and aiStateName and rebuilds waveData from the current fields,
	/// which resets currentWaveNum to 0. An unknown string changes nothing.
	/// </summary>
	public virtual void setState(string _state)
	{
		if(_state == "endless")
		{
			aiState = 0;
			aiStateName = _state;
			InitLevel(numWaves, FirstWaveGoodPercent, LastWaveGoodPercent, FirstWaveTotalFlies, LastWaveTotalFlies, minTimeToPurchase, maxTimeToPurchase);
		}
		
		
		if(_state == "arcade")
		{
			aiState = 2;
			aiStateName = _state;
			
			// Arcade starts with a full levelTimer of arcadeModeTimeLimit seconds.
			levelTimer = arcadeModeTimeLimit;
			totalTimer = 0;
			
			InitLevel(numWaves, FirstWaveGoodPercent, LastWaveGoodPercent, FirstWaveTotalFlies, LastWaveTotalFlies, minTimeToPurchase, maxTimeToPurchase);
		}
		
		
		
		if(_state == "story")
		{
			aiState = 3;
			aiStateName = _state;
			InitLevel(numWaves, FirstWaveGoodPercent, LastWaveGoodPercent, FirstWaveTotalFlies, LastWaveTotalFlies, minTimeToPurchase, maxTimeToPurchase);
			totalTimer = 0;
		}
	}
	
	/// <summary>
	/// Holds the last string passed to setState, or null before any valid state is set.
	/// </summary>
	public virtual string getState()
	{
		return aiStateName;
	}



	/// <summary>
	/// A count of 0 or less means defaultSwarmAmount; ProcessSwarm then spawns that many flies over
	/// the following frames.
	/// </summary>
	public virtual void spawnSwarm(int _numFlies)
	{
		int amount;
		
		if(_numFlies > 0) amount = _numFlies;
		else amount = defaultSwarmAmount;
		
		doSwarm = true;
		swarmAmount = amount;
	}



	/// <summary>
	/// Any argument except a boxed int -1 is held to the current wave's total. A value such as -1f
	/// does not match object.Equals with int -1, so it is still capped.
	/// </summary>
	public virtual void spawnFly(object fly)
	{
	

		  // Once totalFlies passes the wave's z, the call ends the wave instead of spawning.
		  if((totalFlies > waveData[(int) currentWaveNum].z) && !object.Equals(fly, -1) )
		  {
		  LevelEnded();
		  return;
		}
		
		
		Quaternion flyRotation = new Quaternion();
		flyRotation.eulerAngles = new Vector3(270, 180, 0);
		
		
		GameObject gm = null;
			
		
		
		
		
		// Splits the roll so UnderwaterFly gets 40%, and NormalFish, SplitFly, ShieldFly,
		// NormalFly and FastFly get 10% each. The remaining 0.9 to 1 gives PowerupFly. BadFly,
		// FreezeFly and the other normal variants are never chosen here.
		float typeChance = Random.value;
		
		if(typeChance < 0.4f)
		{
			Spawn("UnderwaterFly");
		}
		else if(typeChance >= 0.4f && typeChance < 0.5f)
		{
			Spawn("NormalFish");
		}
		else if(typeChance >= 0.5f && typeChance < 0.6f)
		{
			Spawn("SplitFly");
		}
		else if(typeChance >= 0.6f && typeChance < 0.7f)
		{
			Spawn("ShieldFly");
		}
		else if(typeChance >= 0.7f && typeChance < 0.8f)
		{
			Spawn("NormalFly");
		}
		else if(typeChance >= 0.8f && typeChance < 0.9f)
		{
			Spawn("FastFly");	
		}
		else
		{
			Spawn("PowerupFly");
		}
	}
	




	/// <summary>
	/// _flytype must be a string and _isGood a bool, because both are cast directly. The fly comes
	/// from the pool named by _flytype, and its alignment is set from _isGood.
	/// </summary>
	public virtual void FormationSpawn(object _flytype, object _path, object _isGood, object _speed)
	{
	
		Quaternion flyRotation = new Quaternion();
		flyRotation.eulerAngles = new Vector3(270, 180, 0);
		
		
		GameObject gm = null;
		GameObject goToSpawn = null;
		
		if(object.Equals(_flytype, "PowerupFly")) goToSpawn = powerupFly;
		if(object.Equals(_flytype, "NormalFly")) goToSpawn = normalFly;
		if(object.Equals(_flytype, "NormalFlyTwo")) goToSpawn = normalFlyTwo;
		if(object.Equals(_flytype, "NormalFlyThree")) goToSpawn = normalFlyThree;
		if(object.Equals(_flytype, "FastFly")) goToSpawn = fastFly;
		
		gm = getFly((string)_flytype);


		if(gm == null) return;
		FlyControl fc = gm.GetComponent("FlyControl") as FlyControl;

		if((bool)_isGood)
		{
			fc.setAlignment("good");
		}
		else
		{
			fc.setAlignment("bad");
		}
		
	}
	
	
	
	



	/// <summary>
	/// Moves to the next wave and sets the health drop rate from the new progress. Example with min
	/// 0.05, max 10 and 10 waves: after wave 0 the rate is 0.05 + 9.95 × 0.1 = 1.045.
	/// </summary>
	public virtual void LevelEnded()
	{
		
		currentWaveNum += 1;
		
		healthDropRateIncreaseAmount = Mathf.Lerp(minHealthDropRate, maxHealthDropRate, currentWaveNum / numWaves);
		
		// Reached when the last wave ends. The rate above has then just been set to the maximum,
		// and the wave number wraps to 0. The equality check works because currentWaveNum only
		// grows by whole steps from 0.
		if(currentWaveNum == numWaves)
		{
			currentWaveNum = 0;
			playWaveOneMessage = true;
			// The reduction below still applies after these values are set. With a reduction of
			// 0.5, the purchase times become 1.5 and 0.5.
			maxTimeToPurchase = 2;
			minTimeToPurchase = 1;
			
			


		}
		
		currentWaveGoodFlies = 0;
		currentWaveBadFlies = 0;
		
		waveGapTimer = 0;
		doWaveGap = true;
		
		maxTimeToPurchase-= purchaseTimeReductionPerLevel;
		minTimeToPurchase-= purchaseTimeReductionPerLevel;
		
		totalFlies = 0;
		
		// Only states 0 and 1 swap with each other; arcade (2) and story (3) stay as they are.
		if(aiState == 0)
		{
			aiState = 1;
		}
		else if(aiState == 1)
		{
			aiState = 0;
		}
	}





	public virtual bool isTutorialPlaying()
	{
	
		return tutorialIsPlaying;
	}
	
	
	
	
	
	/// <summary>
	/// Returns null only when getFly does. Alignment comes from the object's name, which the pools
	/// set to the type string, so only BadFly objects are marked bad.
	/// </summary>
	public virtual GameObject Spawn(string _enemytype)
	{
		
		GameObject gm = null;
		FlyControl fc = null;
		gm = getFly(_enemytype);
	
		if(gm == null)
		{
			return null;
		}
		else{ 
		
				
			fc = gm.GetComponent("FlyControl") as FlyControl;
			
			if(gm.name == "BadFly")
			{
				fc.setAlignment("bad");
			}
			else
			{
				fc.setAlignment("good");
			}
			
			
			return gm;
		}
	}





	/// <summary>
	/// Counts active objects tagged Bug or Fly anywhere in the scene, not just pooled ones.
	/// ControlFormations reads 0 to mean the formation has been cleared.
	/// </summary>
	public virtual int BugsOnLevel()
	{
		int bugs = 0;
		int flies = 0;
		
		GameObject[] gmbugs = GameObject.FindGameObjectsWithTag("Bug");
			foreach (GameObject go in gmbugs)
				if (go.active == true) bugs+=1;
			
			
	
			GameObject[] gmflies = GameObject.FindGameObjectsWithTag("Fly");
			foreach (GameObject go in gmflies)
				if (go.active == true) flies+=1;
				
				return bugs + flies;
	}






	public virtual void LoadTutorialState()
	{
		// A missing key defaults to 1, so a new install shows every tutorial. Any stored value
		// other than 1 hides it.
		bshowControlsTutorial = PlayerPrefs.GetInt(showControlsTutorial, 1) == 1;
		bshowFishTutorial = PlayerPrefs.GetInt(showFishTutorial, 1) == 1;
		
		bshowUnderwaterTutorial = PlayerPrefs.GetInt(showUnderwaterTutorial, 1) == 1;
		
		
		bshowNormalTutorial = PlayerPrefs.GetInt(showNormalTutorial, 1) == 1;
		bshowFastTutorial = PlayerPrefs.GetInt(showFastTutorial, 1) == 1;
		bshowShieldTutorial = PlayerPrefs.GetInt(showShieldTutorial, 1) == 1;
		bshowSplitTutorial = PlayerPrefs.GetInt(showSplitTutorial, 1) == 1;
		
		bshowBadTutorial = PlayerPrefs.GetInt(showBadTutorial, 1) == 1;
		
		bshowPowerupTutorial = PlayerPrefs.GetInt(showPowerupTutorial, 1) == 1;
	}

	/// <summary>
	/// Writes 1 under every key and sets each flag true, so memory matches what LoadTutorialState
	/// would read back. It then clears the reset request flag.
	/// </summary>
	public virtual void ResetTutorialState()
	{
		
		
		PlayerPrefs.SetInt(showControlsTutorial, 1);
		PlayerPrefs.SetInt(showFishTutorial, 1);
		
		PlayerPrefs.SetInt(showUnderwaterTutorial, 1);
		
		
		PlayerPrefs.SetInt(showNormalTutorial, 1);
		PlayerPrefs.SetInt(showFastTutorial, 1);
		PlayerPrefs.SetInt(showShieldTutorial, 1);
		PlayerPrefs.SetInt(showSplitTutorial, 1);
		
		PlayerPrefs.SetInt(showBadTutorial, 1);
		
		PlayerPrefs.SetInt(showPowerupTutorial, 1);
		
		bshowControlsTutorial = true;
		bshowFishTutorial = true;
		bshowUnderwaterTutorial = true;
		
		bshowNormalTutorial = true;
		bshowFastTutorial = true;
		bshowShieldTutorial = true;
		bshowSplitTutorial = true;
		
		bshowBadTutorial = true;
		
		bshowPowerupTutorial = true;
		
		bResetTutorialState = false;
	}
}
