using UnityEngine;

[System.Serializable]
public class IllusionBugControl: MonoBehaviour
{		
	// Referenced gameObjects that we are going to use for certain events
	public TongueControl tc;
	public GameControl gc;
	
	// Captured by the tongue?
	public bool captured = false;
	
	// Duration
	public float lifeDuration = 4;
	public float lifeTimer = 0;
	
	// To make sure it doesn't happen twice
	public bool exitScreen = false;
	
	public float moveTimeMin = 2.0f;
	public float moveTimeMax = 3.0f;
	
	// Particle effects
	public ParticleEmitter trailEmitter;
	public ParticleEmitter hitEffect;
	
	public float hitDistance = 5.0f;
	
	// Called on startup
	public virtual void Start()
	{
		// Both lookups run by name in the scene, so objects named "Tongue" and "GameControl" must
		// exist before any bug starts, or Update fails on the first hit test.
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		
		// Move chains itself through iTween's oncomplete, so this one call keeps the bug wandering
		// until exitScreen is set or a tween stop breaks the chain.
		Move();

		if(hitEffect != null)
			hitEffect.emit = false;
	}
	
	// Called every frame
	public virtual void Update ()
	{
		// Remove particle effects from last frame
		if(hitEffect!= null)
			if (hitEffect.emit == true)
				hitEffect.emit = false;
	
		// First check if this bug was just hit by the tongue
		if(!captured && tc.AmIHitByTongue(this.gameObject, hitDistance) == true)
		{
			// Set before anything else so the hit test and explosion run at most once per bug.
			captured = true;
			// Stopping the tweens also breaks the Move chain, leaving the captured bug where it
			// was hit.
			iTween.Stop(this.gameObject);
			
			// Turn on particle effect
			if(hitEffect != null)
				hitEffect.emit = true;
			
			// The object's name is passed along, so renaming the prefab instance changes what
			// GameControl receives.
			gc.CreateBugExplosion(transform.position, name);
		}
		
		// Now the idea is when the screen opens, the bugs need to quickly locate and congregation at
		// a random exit, so it appears like they are "cleaning up" the area, we do this by stopping any
		// itweens on each gameObject then calling a itweenTo move call
		// Increment timer
		lifeTimer += Time.deltaTime;
		
		// Check to see if we are running out of time
		if(lifeTimer > lifeDuration && exitScreen == false)
		{
			// The exit tween is started only once; without this flag every later frame would
			// restart it from the current position.
			exitScreen = true;
			
			// Every expiring bug flies to the same point off the left edge, with a fixed
			// one-second linear tween.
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
		// Reached only through the exit tween's oncomplete.
		Destroy(this.gameObject);
	}
	
	// Move the item slightly from its original location
	public virtual void Move()
	{
		// Stops the oncomplete chain once the bug has begun leaving.
		if(exitScreen == false)
		{
			float destX = Random.Range(-14.0f, 14.0f);
			float destY = Random.Range(-20.0f, 25.0f);
			
			// Used to stop our while loop if it happens to loop forever
			float waitTimer = 0;
			
			// Make sure it doesn't move to where it was just at
			while(Vector3.Distance(this.transform.position, new Vector3(destX, destY, this.transform.position.z)) < 5.0f)
			{
				// Randomize new position
				destX = Random.Range(-14.0f, 14.0f);
				destY = Random.Range(-20.0f, 25.0f);
				
				// Increment timer
				waitTimer += Time.deltaTime;
				
				// We timed out, just end loop and try to go to found location
				if(waitTimer > 0.2f)
				{
					Debug.LogWarning("Find location for time bug exceeded");
					break;
				}
			}
			
			float timeMod = Random.Range(moveTimeMin, moveTimeMax);

			// Duration and ease curve are rerolled every hop so bugs don't move in step.
			iTween.MoveTo(this.gameObject, iTween.Hash("x", destX, "y", destY, "time", timeMod, "oncomplete", "Move", "easetype", (Random.value >= 0.5f) ? iTween.EaseType.easeInOutQuad : iTween.EaseType.easeInOutSine));
		}
	}
	
	// Called by game control to kill particle effects
	public virtual void Sleep()
	{
		if(trailEmitter != null)
		{
			Debug.LogWarning("Clearing Particles");
			Debug.Log(trailEmitter.particles.Length);
			trailEmitter.ClearParticles();
			Debug.Log(trailEmitter.particles.Length);

			trailEmitter.emit = false;
			// Clears the trail, then simulates a second with emission off so no stale particles
			// remain before emission resumes.
			trailEmitter.Simulate(1.0f);
			trailEmitter.emit = true;
		}
	}
}
