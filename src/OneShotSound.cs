/*
 * Plays the attached AudioSource once at a random pitch from 0.7 to 0.9, after a random wait of
 * 0.1 to 0.3 seconds, then destroys its GameObject when playback ends.
 */
using UnityEngine;

[System.Serializable]
public class OneShotSound : MonoBehaviour 
{
	
	public float	delay;
	public bool		canDelete;

	public void Start() {
		audio.pitch = Random.Range( 0.7f, 0.9f );
		delay = Random.Range( 0.1f, 0.3f );
	}
	
	public void Update() {
		delay -= Time.deltaTime;
		if( delay < 0 && canDelete == false ) {
			audio.Play();
			canDelete = true;
		}
		if( audio.isPlaying == false && canDelete == true ) {
			Destroy( this.gameObject );
		}
	}
	

}
