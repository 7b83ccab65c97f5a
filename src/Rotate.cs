/*
 * Swings the object about z in one arc. On the first Update, Go tweens it to 65 degrees; that
 * tween's oncomplete, GoLeft, tweens it to 260 and plays a sound. Finish then stops the trail
 * emitter and sets doFade, so Update destroys the object once the trail's particles are gone. With
 * debug set, Finish restarts the swing instead. Tutorial mode pauses the tween 1.8 seconds in
 * until Resume is called, and a separate coroutine plays an opening sound after soundPlayDelay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Rotate : MonoBehaviour 
{
	public bool			startedSwinging;
	public float		time =		4.0f;
	
	public bool			debug;
	
	public ParticleEmitter trail;
		
	public bool doFade;
	
	public bool		tutorialMode;
	
	public float	soundPlayDelay = 0.5f;
	
	public AudioManager		am;
	
	public bool		disableTrail;

	public void Start() 
	{
		am =	GameObject.Find( "__AudioManager" ).GetComponent( typeof( AudioManager ) ) as AudioManager;
		
		StartCoroutine( PlayGoRightSound() );
		
		if( disableTrail == true ) {
			trail.emit = false;
		}
			
	}
	
	public IEnumerator PlayGoRightSound() {
		
		yield return new WaitForSeconds( soundPlayDelay );
		
		am.PlayFX( AudioFX.SpiderOut, 1.0f );
	}
	
	public void Update() {
				
		if( !startedSwinging ) {
			startedSwinging = true;
			Go();
			
			if( tutorialMode == true ) {
				StartCoroutine( DoPause( 1.8f ) );
			}
			
		} 
		
		if( doFade == true ) {
			// With disableTrail set, the emitter is already off from Start, so the count can be
			// zero as soon as Finish sets doFade.
			if( trail.particleCount == 0 ) {
				Destroy( this.gameObject );
			}
		}
	}
	
	public IEnumerator DoPause( float _time ) {
		yield return new WaitForSeconds( _time );
		
		iTween.Pause( this.gameObject );
	}
	
	public void Resume() {
		iTween.Resume( this.gameObject );
	}
	
	public void Go() 
	{	
		iTween.RotateTo( this.gameObject, iTween.Hash( "z", 65, "time", time, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "GoLeft" ) ); 
	}
	
	public void GoLeft() {
		iTween.RotateTo( this.gameObject, iTween.Hash( "z", 260, "time", time, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "Finish" ) ); 
		am.PlayFX( AudioFX.SpiderBack, 1.0f );
	}
	
	public void Finish() {
		if( debug ) {
			Go();
		} else {
			trail.emit = false;
			doFade = true;
		}
	}
	
	public void EnableTutorialMode() {
		tutorialMode = true;
	}
	

}
