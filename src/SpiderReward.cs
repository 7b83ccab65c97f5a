/*
 * Plays a pop-up reward. DoCombo or DoComboMini picks the scale and sets isActive, and
 * ItweenExpand places the object, grows its holder and moves it up. iTween then calls
 * ItweenRetract by name, which waits displayTime before shrinking and moving back. Finish parks
 * the object aside and clears isActive, which callers read through IsActive.
 */
using UnityEngine;

[System.Serializable]
public class SpiderReward : MonoBehaviour {

	public bool		doTest = false;
	public float	scaleTo = 1.0f;
	public float	time = 0.33f;
	public iTween.EaseType	easetype;
	public float	displayTime = 1.0f;
	public float	moveBy = 5.0f;
	public GameObject scaleHolder;
	public bool 	isActive;
	
	// Use this for initialization
	public void Start () {
		scaleHolder.transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	public void Update () {
		// doTest runs one full combo at the origin and is cleared straight away, so it fires once
		// per setting.
		if( doTest )
		{
			DoCombo( new Vector3(0,0,0) );
			doTest = false;
		}
		
	}
	
	public void ItweenExpand( Vector3 _pos )
	{
		transform.position = _pos;
		Vector3 pos = transform.position;
		// z is always forced to -4, so only x and y of _pos matter.
		pos.z = -4;	// invisible behind group ufo
		transform.position = pos;
		
		iTween.ScaleTo( scaleHolder, iTween.Hash( "scale", new Vector3(scaleTo, scaleTo, scaleTo), "time", time, "easetype", easetype ) );
		iTween.MoveBy( gameObject, iTween.Hash( "y", moveBy, "time", time, "easetype", easetype, "oncomplete", "ItweenRetract" ) );
		
	}
	
	public void ItweenRetract()
	{
		iTween.ScaleTo( scaleHolder, iTween.Hash( "scale", new Vector3(0,0,0), "delay", displayTime, "time", time, "easetype", easetype ) );
		iTween.MoveBy( gameObject, iTween.Hash( "y", -moveBy, "delay", displayTime, "time", time, "easetype", easetype, "oncomplete", "Finish" ) );
		
	}
	
	public void Finish()
	{
		Vector3 pos = transform.position;
		pos.x = 60;	// move out of the way
		transform.position = pos;
		
		isActive = false;
		
	}
	
	public bool IsActive()
	{
		return isActive;	
	}
	
	
	public void DoCombo( Vector3 _position )
	{
		scaleTo = 1.0f;
		
		isActive = true;
		ItweenExpand( _position );
	}
	
	public void DoComboMini( Vector3 _position )
	{
		scaleTo = 0.5f;
		
		isActive = true;
		ItweenExpand( _position );
	}
}
