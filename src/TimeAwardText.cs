/*
 * Grows the text from four times its size back to its own scale over two seconds.
 */
using UnityEngine;

[System.Serializable]
public class TimeAwardText : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		iTween.ScaleFrom( gameObject, iTween.Hash( "scale", new Vector3(4,4,4), "time", 2.0f, "easetype", iTween.EaseType.easeOutCubic ) );
	}
}
