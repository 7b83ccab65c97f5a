/*
 * Runs a speed gauge from 0 to 100. Each time it overflows, a score multiplier level goes up; each
 * time it drops below zero, the level goes down, and the remainder carries into the new level.
 * AddSpeed and SetTargetSpeed move targetSpeed. IncreaseLevel and DecreaseLevel change the level
 * and the music tempo. UpdateMultiplier passes the level to the score multiplier, the game time
 * scale and the badge animations, while Update eases currentSpeed toward targetSpeed each frame.
 */
using UnityEngine;

/// <summary>
/// One entry per player level, chosen by GetPlayerLevel. The tempo fields are multiplier values
/// (level + 1) at which the music tempo steps up, and 0 means no step.
/// </summary>
[System.Serializable]
public class LevelInfo
{
	public float	minTimeScale;
	public float	maxTimeScale;
	public int		tempoIncreaseOne;
	public int		tempoIncreaseTwo;
}

[System.Serializable]
public class SpeedClock : MonoBehaviour 
{
	public Vector3	rotationMin;
	public Vector3	rotationMax;
	
	public float		decelerationSpeed = 1.0f;
	public float		currentSpeed;
	public float		targetSpeed;
	
	public float		velocity;
	public float		smoothTime = 0.2f;
	public float		maxSpeed = 10.0f;
	public float		lerpValue;
	
	public float		minTimeScale = 1.0f;
	public float		maxTimeScale = 1.8f;
	
	public GameControl	gameControl;
	
	public bool			doSpinMode;
	
	public bool			stopSpinMode;
	public float		spinSpeed = 1.0f;
	public bool			forceTarget;
	
	public GameObject[]	lights;
	
	public bool			disableHand = true;
	
	
	// Speed Clock Multiplier Level stuff
	public int			level;
	public int			maxLevel;
	
	public LevelInfo[]	levels;

	public FrogControl	frogControl;
	public GameObject	timesTwo;
	public GameObject	timesFour;
	
	public GameObject[]	multipliers;
	
	
	public AudioClip	levelUp;
	public AudioClip	levelDown;
	public GameObject	levelEffect;						
	
	public int			prevLevel;
	
	public AudioManager		am;
	
	public PlayerLevelManager	playerMan;
	
	public int			activeMultiplier;
	
	public ObjectivesManager	om;
	
	
	public GameObject	guiMultiplierDecrease;
	public GameObject	guiMultiplierIncrease;
	
	public LevelUp		levelUpDisplay;
	public LevelUp		levelDownDisplay;

	
	
	public void Start() 
	{	
		gameControl	=						GameObject.Find ( "GameControl" ).GetComponent( typeof ( GameControl ) ) as GameControl;
		
		InitLevels();
	}
	
	public void Update() 
	{	
		if( Time.timeScale == 0 ) {
			return;
		}
		
		//	Smoothdamp
		currentSpeed =						Mathf.SmoothDamp( currentSpeed, targetSpeed, ref velocity, smoothTime, maxSpeed );
		
		// Snaps to the target once within one unit, so the slow tail of SmoothDamp does not
		// linger.
		if( Mathf.Abs( currentSpeed - targetSpeed ) < 1.0f ) {
			currentSpeed =					targetSpeed;
		} 
		
		
	}
	
	public void ForceTarget( float _target ) {
		targetSpeed = _target;
		forceTarget = true;
		// Raises the SmoothDamp speed cap and locks out AddSpeed and SetTargetSpeed; this class
		// has no path that clears forceTarget.
		maxSpeed = 150.0f;
	}
		
	public void DoSpinMode( bool _doSpin ) {
		doSpinMode = _doSpin;
	}
	
	public void StopSpinMode() {
		stopSpinMode =							true;
	}
	
		
	public float SetTargetSpeed( float _speed ) {
		
		
		if( forceTarget == true ) {
			return 0.0f;
		}

		targetSpeed = _speed;
		
		// The limits here are inclusive, unlike those in AddSpeed. Exactly 100 tries a level up,
		// and exactly 0 tries a level down, which at level 0 just keeps 0.
		if( targetSpeed >= 100.0f ) {
			if( IncreaseLevel( targetSpeed ) == false ) {
				targetSpeed = 100.0f;		// Max level.. clamp it 
			}
		}
		
		if( targetSpeed <= 0.0f ) {
			if( DecreaseLevel( targetSpeed ) == false ) {
				targetSpeed =					0;		// min level.. clamp it 
			}
		} 
		
		return targetSpeed;
		
		
		
	}
	
	public void ShowMultiplier( bool _show ) {
		timesTwo.active =			_show;
		timesFour.active =			_show;
	}
	
	public void InitLevels() {
		level =				0;
		prevLevel =			0;
		
		maxLevel =			playerMan.GetMaxMultiplier();
		
		UpdateMultiplier();
		
		am.ResetMusic();
	}
	
	public void UpdateMultiplier() {
		
		// Level is zero-based: level 2 gives a x3 score multiplier and a time scale of 1.2.
		frogControl.SetScoreMultiplier( level + 1 );
		gameControl.UpdateTimeScale( 1 + (level * 0.1f ) );
		
		
		// Picks the badge animation by comparing with prevLevel. activeMultiplier is only updated
		// afterwards, so the upgrade and downgrade calls still see the previous badge index;
		// badges are indexed level - 1.
		if( prevLevel > level ) {
			DownGradeLevel ( level );
		} else {
			if( level != 0 ) {
			UpgradeLevel( level -1 );
			}
		}
		
		prevLevel =		level;
		activeMultiplier = level -1;
	}
	
	/// <summary>
	/// Example going from level 2 to 3: _level is 2, so the old badge at activeMultiplier 1 shrinks
	/// out, and multipliers[2] is placed at zero width at the ScrollDownThenOut height, ready for
	/// ScaleInThenUp.
	/// </summary>
	public void UpgradeLevel( int _level ) {
		
	
		// Turn off previous Multiplier
		if( _level > 0 )
			iTween.ScaleTo(multipliers[ activeMultiplier ], iTween.Hash( "x", 0.0f ) );
		
		// Enable new multiplier
		Vector3 p =										multipliers[ _level ].transform.position;
		p.x =											-20.03331f;
		multipliers[ _level ].transform.position =		p;
		p =												multipliers[ _level ].transform.position;
		p.y =											15.88042f;
		multipliers[ _level ].transform.position =		p;
		Vector3 s =										multipliers[ _level ].transform.localScale;
		s.x =											0.0f;
		multipliers[ _level ].transform.localScale =	s;
		
		multipliers[ _level ].SendMessage( "ScaleInThenUp" );
		
		levelUpDisplay.DoLevelUp( _level );
	}
	
	public void DownGradeLevel( int _level ) {
		
		// Example going from level 2 to 1: badge 1 scrolls out, and badge activeMultiplier - 1,
		// which is 0, scales back in after its one-second delay.
		multipliers[ _level ].SendMessage( "ScrollDownThenOut" );
		if( _level != 0) {
		multipliers[ activeMultiplier -1 ].SendMessage( "ScaleIn" );
		}
		
		levelDownDisplay.DoLevelUp( 0 );
	}
	
	public void ShowTimesTwo( bool _show ) {
	
	}
	
	public void ShowTimesFour( bool _show ) {
	
	}
	
	public void HideAllMultipliers( ) {
	
	}
	
	
	public bool IncreaseLevel( float _targetSpeedExcess ) {
		
		// maxLevel counts levels, so the top level is maxLevel - 1; a maxLevel of 3 allows levels
		// 0 to 2.
		if( level == maxLevel - 1 ) {
			return false;
		} else {
			level ++;
			
			if( am.IsFXEnabled() ) {
				audio.Play (); 
			}
		
			
			// Example with tempoIncreaseOne at 3: the tempo step fires on reaching level 2, the x3
			// multiplier.
			if( levels[ GetPlayerLevel() ].tempoIncreaseOne != 0 && level + 1 == levels[ GetPlayerLevel() ].tempoIncreaseOne ) {
				am.IncreaseTempo();
			}
			
			if( levels[ GetPlayerLevel() ].tempoIncreaseTwo != 0 && level + 1 == levels[ GetPlayerLevel() ].tempoIncreaseTwo ) {
				am.IncreaseTempo();
			}
			
			UpdateMultiplier();
			// Carries the overflow into the new level: a target of 105 becomes 5, and currentSpeed
			// jumps there with no easing.
			targetSpeed = 			_targetSpeedExcess - 100.0f;
			currentSpeed = targetSpeed;
			
			return true;
		}
	}
	
	public bool DecreaseLevel( float _targetSpeedExcess ) {
		
		if( level == 0 ) {
			return false;
		} else {
			level --;
			am.PlayFX( AudioFX.LevelDown, 1.0f );
			
			// Each tempo step is undone once, on dropping from the level that raised it.
			if( levels[ GetPlayerLevel() ].tempoIncreaseOne != 0 && level + 2 == levels[ GetPlayerLevel() ].tempoIncreaseOne ) {
				am.DecreaseTempo();
			}
			
			if( levels[ GetPlayerLevel() ].tempoIncreaseTwo != 0 && level + 2 == levels[ GetPlayerLevel() ].tempoIncreaseTwo ) {
				am.DecreaseTempo();
			}
			
			UpdateMultiplier();
			
			// Wraps the deficit into the level below: a target of -5 becomes 95.
			targetSpeed =			100.0f + _targetSpeedExcess;
			currentSpeed =			targetSpeed;
			return true;
		}
		
	}
	
	
	
	public void AddSpeed( float _speed ) {
		
		if( forceTarget == true ) {
			return;
		}
		
		

		// Each unit of _speed is 10 gauge points. For example, 95 plus 1 gives 105, which levels
		// up to 5, or is clamped to 100 at the top level.
		targetSpeed +=			_speed * 10.0f;
		
		if( targetSpeed > 100.0f ) {
			if( IncreaseLevel( targetSpeed ) == false ) {
				targetSpeed = 100.0f;		// Max level.. clamp it 
			}
		} 
		
		if( targetSpeed < 0.0f ) {
			if( DecreaseLevel( targetSpeed ) == false ) {
				targetSpeed =					0;		// min level.. clamp it 
			}
		} 
		
		
	}
	
	public void Reset() {
		
		level = 0;
		
		targetSpeed = 0.0f;
		currentSpeed = 0.0f;
		// This first call plays the downgrade animation from the old prevLevel. InitLevels then
		// resets prevLevel, reloads maxLevel and calls UpdateMultiplier again at level 0.
		UpdateMultiplier();
		
		InitLevels();
		
		am.DecreaseTempo();
		am.DecreaseTempo();
	
		
		foreach( GameObject go in multipliers )
			go.SendMessage( "ScaleOut" );
		
	}
	
	
	public void SetMaxMultiplier( int _max ) {
		
		maxLevel = _max;
	}
	
	public int GetPlayerLevel() {
		return playerMan.GetCurrentPlayerLevel();
	}
	
}
