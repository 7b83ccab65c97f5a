/*
 * Moves the object up in local space at scrollSpeed units per second while basicScroll is on, and
 * BasicScroll turns this on or off from outside.
 */
using UnityEngine;

[System.Serializable]
public class CreditsScroller : MonoBehaviour
{
	public bool basicScroll;
	public float scrollSpeed;
	public float wrapPosition;
	
	public CreditsScroller()
	{
		scrollSpeed = 1;
		wrapPosition = 360;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void ResetPosition()
	{
		this.transform.localPosition = Vector3.zero;
	}
	
	public virtual void Update()
	{
		if (basicScroll) {
			Vector3 localPos = this.transform.localPosition;
			// At the defaults of 1 unit per second and a wrapPosition of 360, one full loop takes
			// 360 seconds.
			localPos.y = this.transform.localPosition.y + scrollSpeed * Time.deltaTime;
			this.transform.localPosition = localPos;
			// Moving past wrapPosition snaps back to the local origin, so the credits loop.
			if (this.transform.localPosition.y > wrapPosition) {
				ResetPosition();
			}
		}
	}
	
	public virtual void BasicScroll(bool _scroll)
	{
		basicScroll = _scroll;
	}
}
