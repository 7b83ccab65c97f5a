/*
 * Tween steps for one multiplier badge, triggered by SendMessage from SpeedClock. ScaleInThenUp
 * grows the badge to full width and then raises it to y 20. ScrollDownThenOut drops it to y
 * 15.88042, the height at which SpeedClock places new badges, and then shrinks it to zero width.
 */
using UnityEngine;

[System.Serializable]
public class ScoreMultiplierControl : MonoBehaviour 
{
	public void Update() {
	}
		
	public void ScrollUp() {
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", 20.0f ) ); 
	}
	
	public void ScrollDownThenOut() {
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", 15.88042f, "oncomplete", "ScaleOut" ) ); 
	}
	
	public void ScaleOut() {
		iTween.ScaleTo( this.gameObject, iTween.Hash( "x", 0.0f ) ); 
	}
		
	public void ScaleInThenUp() {
		iTween.ScaleTo( this.gameObject, iTween.Hash( "x",1.0f, "oncomplete", "ScrollUp" ) ); 
	}
	
	public void ScaleIn() {
		iTween.ScaleTo(this.gameObject, iTween.Hash( "x",1.0f, "delay", 1.0f ) ); 
	}


}
