using UnityEngine;

[System.Serializable]
public class TimeBugControl: MonoBehaviour
{		
	// Referenced gameObjects that we are going to use for certain events
	public TongueControl tc;
	public GameControl gc;
	
	// Captured by the tongue?
	public bool captured = false;
	
	// Has slower/faster duration
	public bool lightBugGood = false;
	public float lightBugTimer = 0;
	public float lightBugGoodDuration;
	public float lightBugBadDuration;
	
	// Range of random numbers for durations
	public float lightBugMinBadDuration = 1.0f;
	public float lightBugMaxBadDuration = 3.0f;
	public float lightBugMinGoodDuration = 0.66f;
	public float lightBugMaxGoodDuration = 1.2f;
	
	// Duration
	public float lifeDuration = 4;
	public float lifeTimer = 0;
	
	// To make sure it doesn't happen twice
	public bool exitScreen = false;
	
	public float hitDistance = 5.0f;
	
	// Called on startup
	public virtual void Start()
	{
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;

		(GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).Play("BadFlyAnimation");
		(GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).Pause();
		
		// Durations must be rolled before the first Update, since both start at zero and would
		// flip the state on the first frame.
		ResetLightBugTimers();
		Move();
	}
	
	// Called every frame
	public virtual void Update ()
	{
		// First check if this bug was just hit by the tongue
		if(!captured)
		{
			// Process times for the effect on this light bug
			ProcessLightBug();
			
			// Check if I was hit
			if(tc.AmIHitByTongue(this.gameObject, hitDistance) == true)
			{
				captured = true;
				iTween.Stop(this.gameObject);
			}
		}
		
		// Now the idea is when the screen opens, the bugs need to quickly locate and congregation at
		// a random exit, so it appears like they are "cleaning up" the area, we do this by stopping any
		// itweens on each gameObject then calling a itweenTo move call
		// Increment timer
		lifeTimer += Time.deltaTime;
		
		// Check to see if we are running out of time
		if(lifeTimer > lifeDuration && exitScreen == false)
		{
			// Guard so the exit tween is issued once.
			exitScreen = true;
			
			// Fixed exit point off the left side, reached in one second, then Finish destroys the
			// bug.
			float x = -25;
			float y = 0;
				
			float timeMod = 1.0f;

			// Stop any current itweens on this object
			iTween.Stop(this.gameObject);
						
			// Move
			iTween.MoveTo(this.gameObject, iTween.Hash("x", x, "y", y, "time", timeMod, "easetype", iTween.EaseType.linear, "oncomplete", "Finish"));
		}
	}
	
	// Called when its time to remove the object
	public virtual void Finish()
	{
		Destroy(this.gameObject);
	}
	
	// Manage when the light bug blinks between good and bad
	public virtual void ProcessLightBug()
	{
		// Is this bug set to give positive or negitive time?
		if(lightBugGood == false)
		{
			// Glow effect
			float randomFloat = Random.Range(0.6f, 1.0f);
			Color spriteColor = (GetComponent(typeof(exSprite)) as exSprite).color;
			spriteColor.a = randomFloat;
			(GetComponent(typeof(exSprite)) as exSprite).color = spriteColor;

			randomFloat = Random.Range(0.6f, 1.0f);
			spriteColor = (GetComponent(typeof(exSprite)) as exSprite).color;
			spriteColor.b = randomFloat;
			(GetComponent(typeof(exSprite)) as exSprite).color = spriteColor;
			
			// Increment counter to when the bug should change
			lightBugTimer += Time.deltaTime;
			
			// Past time, set it to the good for a while
			if(lightBugTimer > lightBugBadDuration)
			{
				// Solid at start
				spriteColor = (GetComponent(typeof(exSprite)) as exSprite).color;
				// Alpha goes solid while good; blue keeps its last random value.
				spriteColor.a = 1.0f;
				(GetComponent(typeof(exSprite)) as exSprite).color = spriteColor;
				
				lightBugGood = true;
				lightBugTimer = 0;
				
				// Change the texture to the good texture
				(GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).SetFrame("BadFlyAnimation", 1);
			}
		}
		// Not an else: on the frame the bug turns good, this block also runs and adds a second
		// deltaTime, so the good phase starts one frame ahead.
		if(lightBugGood == true)
		{
			// Increment counter to when the bug should change
			lightBugTimer += Time.deltaTime;
			
			// Past time, set it to the bad for a while
			if(lightBugTimer > lightBugGoodDuration)
			{
				lightBugGood = false;
				lightBugTimer = 0;

				// Change the texture to the bad texture
				(GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).SetFrame("BadFlyAnimation", 0);
				
				// Get new random times
				ResetLightBugTimers();
			}
		}
	}
	
	// Reset the light bug times
	public virtual void ResetLightBugTimers()
	{
		// Reset the random durations to the good and bad states
		lightBugBadDuration = Random.Range(lightBugMinBadDuration, lightBugMaxBadDuration);
		lightBugGoodDuration = Random.Range(lightBugMinGoodDuration, lightBugMaxGoodDuration);
	}
	
	// Move the item slightly from its original location
	public virtual void Move()
	{
		if(exitScreen == false)
		{
			float destX = Random.Range(-14.0f, 14.0f);
			float destY = Random.Range(-20.0f, 25.0f);
			
			// Used to stop our while loop if it happens to loop forever
			float waitTimer = 0;
			
			// Make sure it doesn't move to where it was just at
			while(Vector3.Distance(this.transform.position, new Vector3(destX, destY, this.transform.position.z)) < 10)
			{
				// Randomize new position
				destX = Random.Range(-14.0f, 14.0f);
				destY = Random.Range(-20.0f, 25.0f);
				
				// Increment timer
				waitTimer += Time.deltaTime;
				
				// We timed out, just end loop and try to go to found location
				if(waitTimer > 0.2f)
				{
					break;
				}
			}
			
			// Short 0.5 to 0.7 second hops make this bug dart much faster than the illusion bug.
			float timeMod = Random.Range(0.5f, 0.7f);

			iTween.MoveTo(this.gameObject, iTween.Hash("x", destX, "y", destY, "time", timeMod, "oncomplete", "Move", "easetype", (Random.value >= 0.5f) ? iTween.EaseType.easeInOutQuad : iTween.EaseType.easeInOutSine));
		}
	}
}
