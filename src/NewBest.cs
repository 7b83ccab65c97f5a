/*
 * A banner for a new best score: DoNewBest plays its sound, enlarges scaleHolder to 3 and tweens
 * it to scaleTo at newBestPos. When the tween completes it calls Finish, which stops this object's
 * tweens and clears isActive.
 */
using UnityEngine;

[System.Serializable]
public class NewBest : MonoBehaviour
{
	public bool doTest = false;
	public float scaleTo = 1;
	public float time = 0.33f;
	public iTween.EaseType easetype;
	public float displayTime = 1;
	public float moveBy = 5;
	public GameObject scaleHolder;
	public bool isActive;
	public Vector3 newBestPos;
	
	public void Start ()
	{
		scaleHolder.transform.localScale = new Vector3(2, 2, 2);
	}
	
	public void Update ()
	{
		if (doTest)
		{
			DoNewBest();
			doTest = false;
		}
	}
	
	public void ItweenExpand (Vector3 _pos)
	{
		transform.position = _pos;
		// The tween runs on scaleHolder, so oncompletetarget sends the Finish callback back to
		// this object, where Finish is defined.
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale",new Vector3(scaleTo, scaleTo, scaleTo),"time",time,"easetype", easetype, "oncompletetarget", gameObject, "oncomplete", "Finish"));
	}
	
	public void ItweenRetract ()
	{
	}
	
	public void Finish()
	{
		iTween.Stop(gameObject);
		isActive = false;
	}
	
	public bool IsActive() 
	{
		return isActive;
	}
	
	public void DoNewBest()
	{
		audio.Play();
		isActive = true;
		scaleHolder.transform.localScale = new Vector3(3, 3, 3);
		ItweenExpand(newBestPos);
	}
}
