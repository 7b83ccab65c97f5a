/*
 * Plays a reusable catch burst: a star sprite that fades as it grows, plus a ring of fragments
 * that fly outward and fade. Start builds the fragments once, works out each one's direction in
 * advance, and calls Disable to park the object off screen. Explode moves the object to a point
 * and sets canProcess. Update then advances the effect until the fragments' alpha reaches zero,
 * and Disable parks it again. Init resets radius, alpha and positions at every start and every
 * park, so each burst reuses the same fragments.
 */
using UnityEngine;

[System.Serializable]
public class SfxBugCatch : MonoBehaviour 
{
	GameObject					starBurst;
	exSprite					starBurstSprite;
	public float				starBurstFadeRate =	 2.0f;
	public float				growRate =				1.01f;
	public float				starBurstStartAlpha =	0.5f;
	public float				burstStartScale =		0.6f;
	
	
	public GameObject			starBurstFragment;
	/// <summary>
	/// Stored as a float but cast to int for the array sizes; it is also the divisor for the
	/// angular spacing.
	/// </summary>
	public float				numFragments;
	
	public float				startRadius =		3.043311f;
	public float				rotationAdjust;
	float						radius;
	
	float						startAngle;
	
	public float				angleCorrection = 90.0f;
	
	public float				zOffSet =				-6.0f;
	
	public float				startAlpha =			1.0f;
	public float				endAlpha;
	public float				fadeOutSpeed = 				1.0f;
	public float				lerpValue;
	float						fadeOutTime;
	
	public float				moveSpeed = 1.0f;
	
	float						angleGap;
	
	GameObject[]				fragmentList;
	
	public float				currentAlpha;
	
	public bool					debug;
		
	public bool					disableFlash;
	public bool					disbleFragments;
	
	public bool					canProcess;
	
	public Vector3[]			fragMoveOffsets;
	public exSprite[]			fragSprites;
	
	public Transform 			_transform;

	public void Start()
	{
		_transform =					transform;
		
		if( disbleFragments == false ) {
			// The direction and sprite arrays are sized even when fragments are disabled; only the
			// GameObject list is skipped, and later code checks disbleFragments before touching
			// that list.
			fragmentList =				new GameObject[ ( int ) numFragments ];
		}
		fragMoveOffsets =			new Vector3[ ( int ) numFragments ];
		fragSprites  =				new exSprite[ ( int ) numFragments ];
		
		angleGap =						360.0f / numFragments;
		
		// Calc start position
		float adust =					360 / numFragments;		// calculate the adjust..
		// Example with 8 fragments, z rotation 0 and no rotationAdjust: the gap is 45 and adust is
		// 45, so the fragments point at 45, 90, 135 and so on up to 360 degrees.
		adust =							90 - adust;				// angle correction to get the firs angle to be "up" 
		
		startAngle =					_transform.eulerAngles.z + adust;
		
		float angle =					startAngle + rotationAdjust;
		
		if( disbleFragments == false ) {
			for( int i = 0; i < numFragments; ++ i ) {
				
				GameObject go = (GameObject) Instantiate( starBurstFragment, Vector3.zero, Quaternion.identity );
				fragmentList[ i ] =	go;
				
				// Start rotation angle
				fragmentList[ i ].transform.eulerAngles =							new Vector3( 0, 0, angle + angleCorrection );
				
				fragSprites[ i ] =				( exSprite ) fragmentList[ i ].GetComponent( typeof( exSprite ) );
				
				// Pre Calc Directions
				fragMoveOffsets[ i ].x			= Mathf.Cos( angle * Mathf.Deg2Rad );
				fragMoveOffsets[ i ].y			= Mathf.Sin( angle * Mathf.Deg2Rad );
				fragMoveOffsets[ i ].z			= 0.0f;
				
				// Get vectors length to 1.0f
				fragMoveOffsets[ i ].Normalize();
				
				angle =							angle + angleGap;
			}
		} 
		
		starBurstSprite =					( exSprite ) this.GetComponentInChildren( typeof( exSprite ) );
		if( disableFlash == true ) {
			starBurstSprite.gameObject.active = false;
		}
		Disable();
		
		
		if( debug == true ) {
			Explode( _transform.position );
		}
	}
	
	public void Init() {
		
		lerpValue =				0.0f;
	
		radius = 				startRadius;
		currentAlpha =			1.0f;
		
		if( disbleFragments == false ) {
			for( int i = 0; i < fragmentList.Length; ++ i ) {
				
				// Start position
				float px = transform.position.x + fragMoveOffsets[ i ].x * radius; 
				// Each fragment starts startRadius units from the centre along its own direction;
				// its z is left as it was.
				Vector3 p = fragmentList[ i ].transform.position;
				p.x = px;
				fragmentList[ i ].transform.position = p;
				float py = transform.position.y + fragMoveOffsets[ i ].y * radius;
				p = fragmentList[ i ].transform.position;
				p.y = py;
				fragmentList[ i ].transform.position = p;
				
				Color c = fragSprites[ i ].color;
				c.a = currentAlpha;
				fragSprites[ i ].color = c;
			}
		}
		
		if( disableFlash == false ) {
			// starburst	
			float star =			starBurstStartAlpha;
			Color cs =				starBurstSprite.color;
			cs.a =					star;
			starBurstSprite.color =	cs;
			
			starBurstSprite.gameObject.transform.localScale =	new Vector3( burstStartScale, burstStartScale, burstStartScale );
			
			// Sets the flash one unit below zOffSet in world z, which is -7 with the default
			// values.
			float pz =			zOffSet - 1.0f;
			Vector3 ps =		starBurstSprite.gameObject.transform.position;
			ps.z =				pz;
			starBurstSprite.gameObject.transform.position =		ps;
		}

	}
	
	public void Update() 
	{
		if( canProcess == true ) {
			if( disableFlash == false ) {
				UpdateStarBurst();
			}
			
			if( disbleFragments == false ) {
				UpdateFragments();
			}
		}
		
	}
	
	public void Explode( Vector3 _pos ) {
		
		_transform.position =			_pos;
		// Shifts the effect 2 units lower in z than the given point.
		float pz =			_transform.position.z - 2.0f;
		Vector3 p =			_transform.position;
			p.z =				pz;
		_transform.position =				p;
		
		Init();
		canProcess = true;
	}
	
	public void UpdateStarBurst() {
		
		// The flash fades at starBurstFadeRate per second, so the default start alpha of 0.5 at
		// rate 2 is gone in about 0.25 seconds. While it fades, its scale grows by growRate per
		// second on each axis. Once alpha is at or below zero, the sprite stops changing.
		if( starBurstSprite.color.a > 0.0f ) {
				
			float a =												starBurstSprite.color.a - Time.deltaTime * starBurstFadeRate;
			Color c =												starBurstSprite.color;
			c.a =													a;
			starBurstSprite.color =									c;
			
			starBurstSprite.gameObject.transform.localScale =		starBurstSprite.gameObject.transform.localScale + new Vector3( 1.0f, 1.0f, 1.0f ) * Time.deltaTime * growRate;
		}
		
	}

	public void UpdateFragments() {
		
		UpdateFragmentPositions();
		
		
		// After the fragments have faded, call init if debug, else disable
		if( currentAlpha <= 0.0f ) {
			if( debug == true ) {
				Init();
			} else {
				Disable();
			}
		}
	}
	
	public void UpdateFragmentPositions() {
		
		// Lerp clamps lerpValue to the range 0 to 1, so with the defaults alpha goes from 1 to 0
		// over 1 / fadeOutSpeed seconds, which is one second here. The burst ends only if endAlpha
		// is zero or below.
		lerpValue +=		fadeOutSpeed * Time.deltaTime;
		currentAlpha =		Mathf.Lerp( startAlpha,  endAlpha, lerpValue ); 
		
		for( int i = 0; i < fragmentList.Length; ++ i ) {
			
			// Update x and y positions
			float px = fragmentList[ i ].transform.position.x + ( fragMoveOffsets[ i ].x * moveSpeed * Time.deltaTime ); 
			Vector3 p = fragmentList[ i ].transform.position;
			p.x = px;
			fragmentList[ i ].transform.position = p;
			float py = fragmentList[ i ].transform.position.y + ( fragMoveOffsets[ i ].y * moveSpeed * Time.deltaTime );
			p = fragmentList[ i ].transform.position;
			p.y = py;
			fragmentList[ i ].transform.position = p;
			
			// Update alpha
			Color c =		fragSprites[ i ].color;
			c.a =			currentAlpha;
			fragSprites[ i ].color =	c;
		}
	}
	
	public void Disable() {
		canProcess =			false;
		// Parks the object at (50, 50, 0), then Init lays the fragments out around that point,
		// ready for the next Explode.
		_transform.position =				new Vector3( 50, 50, 0.0f );
		Init();
	}
	
	
}
