/*
 * Launches a freeze-clock pickup from one side of the screen on a gravity arc, then removes it
 * once it is caught or leaves the play area. Start chooses the side, height and launch velocity,
 * using fixed values in tutorial mode and random ones otherwise. It also looks up the tongue, game
 * and audio objects by name. Each frame Update runs exactly one of three phases: the start delay,
 * flight with the tongue hit test, or a fade-out that destroys the object once its tail particles
 * are gone. A catch plays sounds, triggers the game controller's explosion and freeze effect, and
 * stops all further movement.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class FreezeClockControl : MonoBehaviour {

	public TongueControl tc;
	public GameControl gc;
	public bool captured = false;
	public ParticleEmitter trailEmitter;
	public ParticleEmitter hitEffect;
	public float hitDistance = 5.0f;

	//in-game physics:
	public Vector3 gravity = new Vector3(0,-5,0);
	public Vector3 startPos = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public bool startLeft = false;
	public float minXVel = 15;
	public float maxXVel = 20;
	public float minYVel = 5;
	public float maxYVel = 10;

	public bool doFadeOut = false;
	public ParticleEmitter tail;

	//tutorial mode
	public bool tutorialMode = false;
	public bool doPause = false;

	//sfx
	public AudioManager am;

	//timer from start of level
	public float startDelayTimer = 0.0f;
	public float startDelayDuration = 2.2f;
	public bool doStartDelay = true;

	public AudioSource travelSound;

    public void Start () {
        tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;

		am = GameObject.Find("__AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
		
		if(hitEffect != null)
					hitEffect.emit = false;
		
		//select left or right bug:
		if(tutorialMode==true)
			StartRight();    
		else if(Random.value<0.5f)
			StartLeft();
		else
			StartRight();
		
		//y pos:
		if(tutorialMode)
			startPos.y = -5;
    	else
			startPos.y = Random.Range(-15f,20f);

		//initial x vel:
		if(tutorialMode==true)
			velocity.x = (minXVel+maxXVel)*0.5f;
		else
			velocity.x = Random.Range(minXVel,maxXVel);
		// Launching from the left keeps a positive x velocity; launching from the right flips it,
		// so a roll of 17 becomes -17 and the clock travels toward the middle either way.
		if(!startLeft)
			velocity.x*=-1;		
		
		//all speed mods by height(vert offset)
		if(tutorialMode==true)
			velocity.y = 3.75f;
		else
		{
		// Lower starts get a larger upward push. At y=-15 the offset is 1+19.95=20.95, so y
		// velocity lies between 25.95 and 30.95. At y=20 it is 1-26.6=-25.6, giving -20.6 to
		// -15.6.
		float velOffset = 1.0f - startPos.y * 1.33f;
		velocity.y = Random.Range(minYVel+velOffset,maxYVel+velOffset);
		}
		
		transform.position = startPos;
		am.PlayFX(AudioFX.CannonFuse,1f);
    }
    
    
    public void  StartLeft (){
        startPos.x = -25;
        startLeft = true;
    }
    
    public void  StartRight (){
        startPos.x = 25;
        startLeft = false;
		// The sprite is mirrored by negating scale.x. The scale is read, edited and assigned back
		// as a whole Vector2.
		float tempScale = (GetComponent(typeof(exSprite)) as exSprite).scale.x*-1;
		Vector2 newScale = (GetComponent(typeof(exSprite)) as exSprite).scale;
		newScale.x = tempScale;
        (GetComponent(typeof(exSprite)) as exSprite).scale = newScale;
    }
    
	public void EnableTutorialMode() {
		tutorialMode = true;
		// Movement freezes one second after tutorial mode starts and stays frozen until UnPause is
		// called.
		StartCoroutine(DoPause(1));
	}
	public IEnumerator DoPause(float _time) {
		yield return new WaitForSeconds(_time);
		doPause = true;
	}

    public void Update () {
 	
		if(doStartDelay==true)
		{
			startDelayTimer+=Time.deltaTime;

			if(startDelayTimer>startDelayDuration)
			{
				doStartDelay=false;
				am.PlayFX(AudioFX.CannonFire,1f);
				travelSound=am.PlayFX(AudioFX.ClockFlying,1f);
			}
		}
		else
		{
		
		if(doFadeOut==true)
		{
			if (tail.particleCount <= 0)
			{
				Destroy(gameObject);
			}
		}
		else
		{
		if(hitEffect!=null && hitEffect.emit==true)
			hitEffect.emit=false;
		
		if(!captured)
		{
        if(!doPause)
        	{
        // The position is advanced with the old velocity before gravity is added, so each frame
        // uses the velocity it began with.
        transform.position += velocity * Time.deltaTime;
        velocity += gravity*Time.deltaTime;
        	}
        
        //despawn param:
        if ((transform.position.x<-30) || (transform.position.x>30))
        {
			// The clock launches at x=±25, so it reaches the ±30 limit only after flying across
			// the screen. Returning here skips the hit test for the clock as it leaves.
			doFadeOut = true;
			tail.emit = false;
        	return;
        }
		
        if(tc.AmIHitByTongue(gameObject,hitDistance)==true)
        {
			if(travelSound!=null)
				travelSound.mute=true;
			am.PlayFX(AudioFX.ClockCaptured,1f);
			
			// With captured set, later Updates skip both movement and hit testing, so the clock
			// stays where it was caught until something calls Sleep.
			captured=true;
        	
			if(hitEffect!=null)
				hitEffect.emit=true;
			
			//play game effect particle fx:
			gc.CreateBugExplosion(transform.position, this.name);
			
			//execute freeze effect
			gc.DoFreezeEffect();
		}
		}//end !if captured
		}//end doFadeOut
		}//end doStartDelay
        
    }
    
    public void UnPause () {
    	doPause=false;
    }
    
    public void Sleep () {
    	renderer.enabled=false;
    	
    	// Without a tail the object is only hidden; doFadeOut is not set, so Update never destroys
    	// it.
    	if(tail!=null)
    	{
    	tail.emit=false;
    	doFadeOut = true;
    	}
    }
}
