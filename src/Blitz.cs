/*
 * Pops up an effect: setting doItweenExpand makes the next Update run ItweenExpand. That method
 * places the parent at startPos, scales this object up from zero and moves the parent to y =
 * moveTo. The scale tween's oncomplete runs ItweenRetract, which waits displayTime, shrinks back
 * and drops the parent to startPos.y - 1, then calls Finish.
 */
using UnityEngine;

[System.Serializable]
public class Blitz : MonoBehaviour
{
	public bool doItweenExpand;
	public float time;
	public iTween.EaseType easetype;
	public float scaleTo;
	public float moveTo;
	public Vector3 startPos;
	public Vector3 originalPos;
	public float displayTime;
	
	public Blitz()
	{
		time = 0.33F;
		scaleTo = 1;
		moveTo = 1;
		startPos = Vector3.zero;
		displayTime = 1;
	}
	
	public virtual void Start()
	{
		this.transform.localScale = Vector3.zero;
	}
	
	public virtual void Update()
	{
		if (doItweenExpand) {
			doItweenExpand = false;
			ItweenExpand();
		}
	}
	
	public virtual void ItweenExpand()
	{
		// Forces the parent forward to z = -5, whatever z startPos held.
		startPos.z = -5;
		this.transform.parent.position = startPos;
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(scaleTo, scaleTo, scaleTo), "time", time, "easetype", easetype, "oncomplete", "ItweenRetract"));
		iTween.MoveTo(this.transform.parent.gameObject, iTween.Hash("y", moveTo, "time", time, "easetype", easetype));
	}
	
	public virtual void ItweenRetract()
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "delay", displayTime, "time", time, "easetype", easetype, "oncomplete", "Finish"));
		iTween.MoveTo(this.transform.parent.gameObject, iTween.Hash("y", startPos.y - 1, "delay", displayTime, "time", time, "easetype", easetype));
	}
	
	public virtual void Finish()
	{
		Vector3 pos = this.transform.parent.position;
		// Parks the parent at x = 60 instead of destroying it, so it can be expanded again.
		pos.x = 60;
		this.transform.parent.position = pos;
	}
}
