/*
 * Slides a panel with iTween along its local axes. MoveOffScreen plays a sound and slides the
 * panel to x 35, then Finished jumps it to x -35. MoveUp and MoveDown tween y to two fixed
 * heights, and Done then sets z to -1. Start must run before MoveOffScreen, because Start finds
 * the AudioManager by object name.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivePanel : MonoBehaviour 
{
	
	public AudioManager		am;
	
	public void Start() {
		am =		GameObject.Find( "__AudioManager" ).GetComponent( typeof( AudioManager ) ) as AudioManager;
	}
	
	public void MoveOffScreen() {
		am.PlayFX( AudioFX.ObjectiveFly, 1.0f );
		iTween.MoveTo( this.gameObject, iTween.Hash( "x", 35.0f, "time", 0.5f, "islocal", true, "oncomplete", "Finished" ) ); 
	}
	
	public void MoveUp() {
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", -0.3792419f, "time", 0.5f, "islocal", true, "oncomplete", "Done" ) ); 
	}
	
	public void Finished() {
		Vector3 p =		transform.localPosition;
		p.x =			-35.0f;
		transform.localPosition =		p;
	}
	
	public void Done() {
		Vector3 p =		transform.localPosition;
		p.z =			-1.0f;
		transform.localPosition = p;
	}
	
	public void SetZ( float _amount ) {
		Vector3 p =		transform.localPosition;
		p.z =			_amount;	
		transform.localPosition = p;
	}
	
	public void MoveDown() {
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", -14.39726f, "time", 0.5f, "islocal", true, "oncomplete", "Done" ) ); 
	}
	
	
}
