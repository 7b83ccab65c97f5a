using UnityEngine;
using System.Collections;

[System.Serializable]
public class FrogAnimation: MonoBehaviour
{
	// Blend?
	public bool blend = false;
	
	// Can we do it, not playing it currently?
	public bool canDoUpAnimation = true;
	
	// Amount of time Frog looks at player before blinking, this creates
	// the up and then blink until back to normal
	public float idleTimer = 0;
	public float idleDuration;
	public float idleTimeMin = 3.0f;
	public float idleTimeMax = 6.0f;
	
	// Welcome hat
	public bool welcomeActiveWithDelay = false;
	
	public virtual void Ready()
	{
		// Idle animation when frog is ready, when called it resets any idle animations going on
		animation.Play("Ready");
		idleTimer = 0;
	}
	
	// Play the idle animation
	public virtual void Up()
	{
		// Check flags
		idleTimer = 0;
		// Up plays only once until Back resets canDoUpAnimation, so repeated calls just keep
		// zeroing the idle timer.
		if(canDoUpAnimation == true && !animation.IsPlaying("Up"))
		{
			// Do animation
			animation.Play("Up");
			
			// Set flag for next time
			canDoUpAnimation = false;
		}
	}
	
	public virtual void Back()
	{
		// Idle animation when frog is ready, when called it resets any idle animations going on
		animation.Play("Back");
		
		// Set flag for next time
		canDoUpAnimation = true;
		idleTimer = 0;
	}
	
	// :D
	public virtual void Welcome()
	{
		if(animation.isPlaying == false)
			animation.Play("Welcome");
	}
	
	/// <summary>
	/// Coroutine overload; must be started with StartCoroutine to run at all.
	/// </summary>
	public virtual IEnumerator Welcome(float _delay)
	{
		// We will watch this variable when waiting on closing down the UI
		welcomeActiveWithDelay = true;
		
		yield return new WaitForSeconds(_delay);
		
		// This calls the function that plays the animation
		Welcome ();
		
		// We no longer have to wait for this animation to finish, we can play the game sooner next time for a better experience
		welcomeActiveWithDelay = false;
	}
	
	// Called on startup
	public virtual void Start()
	{
		// Clip names "Up" and "Welcome" must exist on the Animation component, or these index
		// lookups fail at startup.
		animation["Up"].speed = 5.0f;
		animation["Welcome"].speed = 1.2f;

		// Start in idle position, also use this to cancel fsm driven animations
		Back();
	}
	
	// Called from an fsm when the tip hat is ready to wait on
	public virtual bool TipHatFinished()
	{
		if(welcomeActiveWithDelay == true)
			return false;
			
		// Done only after the delay has passed and the Welcome clip has stopped.
		return !animation.IsPlaying("Welcome");
	}
	
	// Called to calculate how much time the frog is looking at you before blinking
	public virtual void CalcIdleTime()
	{
		idleDuration = Random.Range(idleTimeMin, idleTimeMax);
		idleTimer = 0;
	}
	
	// To be called when calling the pause menu, kills current animations like the frog hat
	public virtual void StopAllAnimations()
	{
		animation.Stop();
		// Rewinds Welcome so the next play starts from its first frame, not where the pause
		// stopped it.
		animation.Rewind("Welcome");
	}
}
