/*
 * Keeps the object jittering: each step turns it instantly by a random 10 to 90 degrees about
 * local y by default. Each step names Delay as its oncomplete, and Delay waits 0.05 to 0.2 s
 * before starting the next step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ElectirictyRotate : MonoBehaviour
{
	public float angle;
	public float minDelay;
	public float maxDelay;
	public float minAngleIncrement;
	public float maxAngleIncrement;
	
	public ElectirictyRotate()
	{
		minDelay = 0.05F;
		maxDelay = 0.2F;
		minAngleIncrement = 10;
		maxAngleIncrement = 90;
	}
	
	public virtual void Start()
	{
		// OnEnable has already started the loop on the first activation; this restarts it once.
		iTween.Stop(this.gameObject);
		UpdateAngle();
	}
	
	public virtual void UpdateAngle()
	{
		angle = Random.Range(minAngleIncrement, maxAngleIncrement);
		iTween.RotateBy(this.gameObject, iTween.Hash("y", angle, "time", 0, "islocal", true, "oncomplete", "Delay"));
	}
	
	public virtual IEnumerator Delay()
	{
		yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
		UpdateAngle();
	}
	
	public virtual void OnEnable()
	{
		// Stopping first keeps a second chain of steps from running alongside the first.
		iTween.Stop(this.gameObject);
		UpdateAngle();
	}
}
