/*
 * Drives a wave of flies along a FlightPath. Awake clones the template path and fly list, and each
 * Update runs Process while canProcess is set. Process initialises once per run: InitFormation
 * picks the first launch delay and InitProcess spawns each fly through AIDirector. It then
 * releases the flies one at a time as each startDelay elapses, and ProcessActiveFlies moves the
 * started flies from point to point. A fly ends when the tongue captures it or when it reaches the
 * last point, which counts a missed bug in GameControl. ResetFormation clears the per-run flags so
 * the next Process starts over.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class Formation : MonoBehaviour
{

	public FlightPath flightPath;
	public Flies flies;
	public FlightPath tPath;
	public Flies tFlies;
	public float squadronSpeed;
	public float flightSpeed;
	public float flightSpeedDuration;
	public float flightSpeedTimer;
	public float gameSpeed;
	public float currentDelayDuration;
	public float currentDelayTimer;
	public int currentFly;
	public bool bInit;
	public bool bIsFinished;
	public float pointTimer;
	public float pointDuration;
	public bool canProcess;
	public GameObject normalFly;
	public AIDirector ai;
	public bool bInitProcess;
	public float angleTweak;
	public bool tutorialMode;
	public GameControl gc;

	public Formation()
	{
		squadronSpeed = 1f;
		flightSpeed = 1f;
		flightSpeedDuration = 1f;
		gameSpeed = 1f;
		angleTweak = 90f;
	}

	public virtual void Awake()
	{
		// If either named object is missing from the scene, GetComponent is called on null and
		// Awake throws.
		ai = GameObject.Find("AIDirector").GetComponent("AIDirector") as AIDirector;
		gc = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		// Each Formation edits its own copies, so changes to points or flies leave tPath and
		// tFlies as they were.
		flightPath = Instantiate(tPath, Vector3.zero, Quaternion.identity) as FlightPath;
		flies = Instantiate(tFlies, Vector3.zero, Quaternion.identity) as Flies;
	}

	public virtual void Update()
	{
		if (canProcess) Process();
	}

	public virtual int FindClosestPoint(Vector3 _pos)
	{
		return flightPath.FindClosestPoint(_pos);
	}

	public virtual float GetPointDelayTime(int _point)
	{
		// _point must be a live index; otherwise GetPointEx returns null and this access throws.
		return flightPath.GetPointEx(_point).timeAtLocation;
	}

	public virtual void SetPointDelayTime(int _point, float _delay)
	{
		flightPath.GetPointEx(_point).timeAtLocation = _delay;
	}

	public virtual void SetSquadronSpeed(float _speed)
	{
		squadronSpeed = _speed;
	}

	public virtual float GetSquadronSpeed()
	{
		return squadronSpeed;
	}

	public virtual void SetGameSpeed(float _speed)
	{
		gameSpeed = _speed;
	}

	public virtual void ToggleProcess()
	{
		canProcess = !canProcess;
		// Turning processing on spawns the flies at once and sets bInitProcess so Process does not
		// spawn them again. Turning it off leaves the spawned flies in place.
		if (canProcess) { InitProcess(); bInitProcess = true; }
	}

	public virtual void SetProcess(object _process)
	{
		// _process must hold a value that the Boo runtime can unbox to a boolean.
		canProcess = RuntimeServices.UnboxBoolean(_process);
	}

	public virtual void InitProcess()
	{
		for (int i = 0; i < flies.GetFlyCount(); i++)
		{
			pathFly fly = flies.GetFly(i);
			fly.fly = ai.Spawn(fly.flyType);
			// The speed is the reciprocal of the segment length, so the Lerp fraction reaches 1
			// after the same distance on any segment; for example, a segment 0.2 long gives a
			// speed of 5.
			fly.currentPositionSpeed = 1 / Vector3.Distance(flightPath.GetPoint(fly.currentPosition), flightPath.GetPoint(fly.currentPosition + 1));
			UpdateFacingDirection(fly);
			if (tutorialMode == true) fly.fly.SendMessage("EnableTutorialMode");
		}
	}

	public virtual void InitFormation()
	{
		if (flies.GetFlyCount() > 0)
		{
			currentFly = 0;
			// The first fly waits its own startDelay, counted from the start of processing.
			currentDelayDuration = flies.GetFly(currentFly).startDelay;
			currentDelayTimer = 0;
			bIsFinished = false;
		}
	}

	public virtual void ResetFormation()
	{
		bInitProcess = false;
		bInit = false;
		for (int i = 0; i < flies.GetFlyCount(); i++)
		{
			pathFly fly = flies.GetFly(i);
			fly.currentPosition = 0;
			fly.hasStarted = false;
			fly.currentPositionTimer = 0;
			fly.isFinished = false;
			if (fly.fly != null)
			{
				// Only active flies are sent SetActive false, but every reference is dropped, so
				// the next InitProcess spawns fresh objects.
				if (((FlyControl)fly.fly.GetComponent(typeof(FlyControl))).IsActive() == true)
				{
					fly.fly.SendMessage("SetActive", false);
				}
				fly.fly = null;
			}
		}
	}

	public virtual void EnableTutorialMode()
	{
		tutorialMode = true;
	}

	public virtual void SetAllDelayTimes(float _time)
	{
		flightPath.SetAllDelayTimes(_time);
	}

	public virtual bool isFinished()
	{
		bool result = true;
		for (int i = 0; i < flies.GetFlyCount(); i++)
		{
			// Every fly must be finished; an empty list counts as finished.
			if (!flies.GetFly(i).isFinished) result = false;
		}
		if (result == true)
		{
			// The query itself stops processing and clears bInit.
			canProcess = false;
			bInit = false;
		}
		return result;
	}

	public virtual void ShowDrawPath(bool _show)
	{
		flightPath.SetShowDrawPath(_show);
	}

	public virtual bool GetShowDrawPath()
	{
		return flightPath.GetShowDrawPath();
	}

	public virtual void ToggleDrawPath()
	{
		flightPath.ToggleDrawPath();
	}

	public virtual void Process()
	{
		if (flies.GetFlyCount() > 0)
		{
			if (!bInit)
			{
				InitFormation();
				bInit = true;
			}
			if (!bInitProcess)
			{
				InitProcess();
				bInitProcess = true;
			}
			if (!bIsFinished)
			{
				currentDelayTimer += Time.deltaTime;
				// A fly launches once the timer strictly passes its delay, and each later delay is
				// counted from the previous launch; for example, delays of 0.5 and 1.0 start the
				// flies at about 0.5 s and 1.5 s.
				if (!(currentDelayTimer <= currentDelayDuration))
				{
					flies.StartPath(currentFly);
					currentFly++;
					if (currentFly < flies.GetFlyCount())
					{
						currentDelayDuration = flies.GetFly(currentFly).startDelay;
						currentDelayTimer = 0;
					}
					else
					{
						bIsFinished = true;
					}
				}
			}
			// Movement keeps running every frame after the last fly has launched.
			ProcessActiveFlies();
		}
	}

	public virtual void ProcessActiveFlies()
	{
		for (int i = 0; i < flies.GetFlyCount(); i++)
		{
			pathFly fly = flies.GetFly(i);
			if (fly.fly != null)
			{
				bool captured = false;
				FlyControl flyControl = (FlyControl)fly.fly.GetComponent(typeof(FlyControl));
				// Capture is checked before movement; a captured fly is ended without being moved
				// or faded.
				if (flyControl.isCapturedByTongue() == true && !fly.isFinished)
				{
					captured = true;
					fly.isFinished = true;
					ResetFly(fly, true);
				}
				if (fly.hasStarted == true && !fly.isFinished && !captured)
				{
					UpdateFacingDirection(fly);
					// The timer grows by frame time scaled by every speed multiplier and by
					// currentPositionSpeed, so flies cover each segment at the same distance rate
					// whatever its length.
					fly.currentPositionTimer = fly.currentPositionTimer + Time.deltaTime * flightSpeed * fly.currentPositionSpeed * squadronSpeed * gameSpeed * (flyControl.baseSpeed * flyControl.randomSpeedAdjust);
					// The last segment starts at index length-2. Reaching length-1 ends the fly,
					// counts a miss, and clears the reference so later frames skip this entry.
					if (fly.currentPosition < flightPath.GetLength() - 1)
					{
						fly.fly.transform.position = Vector3.Lerp(flightPath.GetPoint(fly.currentPosition), flightPath.GetPoint(fly.currentPosition + 1), fly.currentPositionTimer);
					}
					else
					{
						ResetFly(fly, false);
						gc.IncrementBugsMissed();
					}
					// currentPositionDuration defaults to 1, the end of the Lerp fraction. Any
					// timer beyond it is dropped rather than carried into the next segment.
					if (!(fly.currentPositionTimer < fly.currentPositionDuration))
					{
						fly.currentPositionTimer = 0;
						fly.pauseTimer = 0;
						fly.currentPosition = fly.currentPosition + 1;
						// The speed is recomputed only while another segment exists; at the end
						// the old value stays until the next frame ends the fly.
						if (fly.currentPosition < flightPath.GetLength() - 1) fly.currentPositionSpeed = 1 / Vector3.Distance(flightPath.GetPoint(fly.currentPosition), flightPath.GetPoint(fly.currentPosition + 1));
						UpdateFacingDirection(fly);
					}
				}
			}
		}
	}

	public virtual void UpdateFacingDirection(pathFly fly)
	{
		if (fly.currentPosition < flightPath.GetLength() - 1)
		{
			FlyControl flyControl = (FlyControl)fly.fly.GetComponent(typeof(FlyControl));
			// Moving toward equal or larger x sets true, and moving toward smaller x sets false.
			if (!((flightPath.GetPoint(fly.currentPosition) - flightPath.GetPoint(fly.currentPosition + 1)).x > 0)) flyControl.setDirection(true); else flyControl.setDirection(false);
		}
	}

	public virtual void ResetFly(pathFly _fly, bool _captured)
	{
		if (!_captured)
		{
			float newdir;
			Vector3 pos;
			// Flies beyond x 20 or -20 are pushed 5 more units outward before fading, so x 22
			// becomes 27; flies inside that band fade where they are.
			if (!(_fly.fly.transform.position.x <= 20f))
			{
				newdir = _fly.fly.transform.position.x + 5f;
				pos = _fly.fly.transform.position;
				pos.x = newdir;
				_fly.fly.transform.position = pos;
			}
			else
			{
				if (!(_fly.fly.transform.position.x >= -20f))
				{
					newdir = _fly.fly.transform.position.x - 5f;
					pos = _fly.fly.transform.position;
					pos.x = newdir;
					_fly.fly.transform.position = pos;
				}
			}
			_fly.fly.SendMessage("FadeOut");
		}
		_fly.isFinished = true;
		_fly.currentPosition = 0;
		_fly.hasStarted = false;
		_fly.currentPositionTimer = 0;
		_fly.fly = null;
	}

	public virtual FlightPath GetPath()
	{
		return flightPath;
	}

	public virtual Flies GetFlies()
	{
		return flies;
	}

	public virtual int GetNumFlies()
	{
		return flies.GetFlyCount();
	}

	public virtual float GetSpeed()
	{
		return flightSpeed;
	}

	public virtual void SetSpeed(float _speed)
	{
		flightSpeed = _speed;
	}

	public virtual void AddPoint(Vector3 _point, float _posDelay)
	{
		flightPath.AddPoint(_point, _posDelay);
	}

	public virtual void AddPath(FlightPath _flightPath)
	{
		if (flightPath != null)
		{
			// The Formation takes over _flightPath, and the previous path, including the clone
			// made in Awake, is destroyed.
			Destroy(flightPath.gameObject);
			flightPath = null;
		}
		flightPath = _flightPath;
	}

	public virtual void UpdatePointPosition(int _index, Vector3 _pos)
	{
		flightPath.UpdatePointPosition(_index, _pos);
	}

	public virtual void UpdatePosition(Vector3 _point)
	{
		// Moves the nearest point to _point, sets its pause to 0 and drags its neighbours along.
		flightPath.FindAndUpdatePoint(_point, 0, true);
	}

	public virtual void AddTimeToPoint(Vector3 _location, float _time)
	{
		flightPath.FindAndUpdatePoint(_location, _time, false);
	}

	public virtual void ClearPath()
	{
		flightPath.ClearAll();
	}

	public virtual void ClearAll()
	{
		flightPath.ClearAll();
		flies.ClearAll();
	}

	public virtual void AddFly(string _type, float _delay)
	{
		// Maps short keys to the type names that InitProcess later passes to AIDirector.Spawn; an
		// unknown key adds nothing.
		if (_type == "normal") flies.AddFly("NormalFly", _delay);
		if (_type == "normaltwo") flies.AddFly("NormalFlyTwo", _delay);
		if (_type == "normalthree") flies.AddFly("NormalFlyThree", _delay);
		if (_type == "freeze") flies.AddFly("FreezeFly", _delay);
		if (_type == "fast") flies.AddFly("FastFly", _delay);
		if (_type == "split") flies.AddFly("SplitFly", _delay);
		if (_type == "shield") flies.AddFly("ShieldFly", _delay);
		if (_type == "water") flies.AddFly("UnderwaterFly", _delay);
		if (_type == "fish") flies.AddFly("NormalFish", _delay);
		if (_type == "power") flies.AddFly("PowerupFly", _delay);
		if (_type == "bad") flies.AddFly("BadFly", _delay);
	}

	public virtual void RemoveFly(int _i)
	{
		flies.RemoveFly(_i);
	}

	public virtual int GetNumPoints()
	{
		return flightPath.GetLength();
	}

	public virtual void OnDestroy()
	{
		// Only the cloned fly list is destroyed here; the path object is left alone.
		if (flies != null) Destroy(flies.gameObject);
	}

	public virtual void SmoothPath()
	{
		flightPath.SmoothPath();
	}

}
