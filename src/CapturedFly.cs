/*
 * Holds one captured fly's transform along with the tongue segment index it follows, a target
 * position, and a deletion flag that callers set and later poll. The setters take object and cast
 * it, so a boxed value of the wrong type throws InvalidCastException.
 */
using UnityEngine;

[System.Serializable]
public class CapturedFly {

	
	 public Transform		capturedFly;
	 public int				tongueSegmentIndex;
	 public Vector3			targetTonguePosition;
	 public bool			deleteMe;
	 
	public CapturedFly () {
		
		 targetTonguePosition = Vector3.zero;
	}
	
	
	virtual public void Update () {
		
	}
	
	
	virtual public void setIndex( object _index ) {
		tongueSegmentIndex = (int) _index;
	}
	virtual public int getIndex() {
		return tongueSegmentIndex;
	}
	
	virtual public void setCapturedFly( object _flyTransform ) {
		this.capturedFly = (Transform) _flyTransform;
	}
	
	/// <summary>
	/// Stores the target and moves the fly there at once, so capturedFly must already be set.
	/// </summary>
	virtual public void setTargetPosition( object _target ) {
		targetTonguePosition = (Vector3) _target;
		capturedFly.position = targetTonguePosition;
	}
	
	virtual public Transform getFly() {
		return capturedFly;
	}
	
	virtual public void flagForDeletion () {
		deleteMe = true;
	}
	
	virtual public bool IsDeletable () {
		return deleteMe;
	}
	
	virtual public void UpdatePosition( Vector3 _pos ) {
		capturedFly.position = _pos;
	}
}
