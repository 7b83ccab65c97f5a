/*
 * Swaps between a clock and a bomb model using spring scale tweens and particle bursts. Setting
 * showClock or showBomb triggers the matching swap on the next Update, which clears the flag so
 * each request runs once. Each swap shrinks the outgoing model and grows the incoming one 0.125 s
 * later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeBugVisual : MonoBehaviour {

	public GameObject clock;
	public GameObject bomb;
	
	public Animation clockAnimation;
	
	public ParticleEmitter explode_particle;
	public ParticleEmitter bomb_sparks;
	public ParticleEmitter smoke_trail;
	

	public bool showClock = false;
	public bool showBomb = false;
	
	// Use this for initialization
	
	public void Start () {
		
		explode_particle.emit = false;
		bomb_sparks.emit = false;
		smoke_trail.emit = false;
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		// A swap turns explode_particle on during one Update, so it is switched off on the next
		// Update, giving a single short burst.
		if( explode_particle.emit == true )
			explode_particle.emit = false;
		
		if( showClock )
		{
			StartCoroutine( ShowClock() );
			showClock = false;	
		}
		
		
		if( showBomb )
		{
			ShowBomb();
			showBomb = false;	
		}
		
		
	}
	

	public IEnumerator ShowClock()
	{
		iTween.ScaleTo( bomb, iTween.Hash( "scale", Vector3.zero, "time", 0.25f, "easetype", iTween.EaseType.spring ) );
		iTween.ScaleTo( clock, iTween.Hash( "scale", new Vector3(1,1,1), "delay", 0.125f, "time", 0.25f, "easetype", iTween.EaseType.spring ) );
		
		
		//simulate explosion between bomb and clock
		explode_particle.emit = true;
		explode_particle.Simulate(0.01f);
		
		bomb_sparks.emit = false;
		smoke_trail.emit = false;		
		
		yield return new WaitForSeconds(0.25f);	//let shrink animation finish
		
		 
		clockAnimation.Play("Take 001");	//play spin animation
		
	}
	
	public void ShowBomb()
	{
		// When the clock has finished shrinking, iTween calls ResetClock on this object, which
		// leaves the spin rewound and stopped before the clock is shown again.
		iTween.ScaleTo( clock, iTween.Hash( "scale", Vector3.zero, "time", 0.25f, "easetype", iTween.EaseType.spring, "oncompletetarget", gameObject, "oncomplete", "ResetClock" ) );
		iTween.ScaleTo( bomb, iTween.Hash( "scale", new Vector3(1,1,1), "delay", 0.125f, "time", 0.25f, "easetype", iTween.EaseType.spring ) );
		
		
		explode_particle.emit = true;
		explode_particle.Simulate(0.01f);
		
		bomb_sparks.emit = true;
		smoke_trail.emit = true;		
		
	}
	
	public IEnumerator ResetClock()
	{
		clockAnimation.Rewind("Take 001");
		// Stop runs only after one frame has ended following Rewind.
		yield return new WaitForEndOfFrame();
		clockAnimation.Stop("Take 001");
	}
	
}
