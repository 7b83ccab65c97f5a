/*
 * Starts an endless ping-pong tween between the current local y and -11.5, taking 0.3 seconds for
 * each leg.
 */
using UnityEngine;

[System.Serializable]
public class PlayButton : MonoBehaviour 
{
	
	public void ResumeBounce()
	{
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", -11.5f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutSine,"looptype","pingpong" ) ); 
	}
	
}
