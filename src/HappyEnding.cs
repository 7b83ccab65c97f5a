/*
 * Pops up a one-shot graphic with sound: DoHappyEnding marks it active, plays the attached
 * AudioSource and runs the grow-and-rise, hold, shrink-and-fall iTween chain, ending in Finish,
 * which moves it to x = 60 and clears isActive. Start hides it by zeroing scaleHolder's scale.
 */
using UnityEngine;

[System.Serializable]
public class HappyEnding : MonoBehaviour
{
	public bool doTest = false;
	public float scaleTo = 1;
	public float time = 0.33f;
	public iTween.EaseType easetype;
	public float displayTime = 1;
	public float moveBy = 5;
	public GameObject scaleHolder;
	public bool isActive;
	
	public void Start ()
	{
		scaleHolder.transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (doTest)
		{
			DoHappyEnding(new Vector3(0, 0, 0));
			doTest = false;
		}
	}

	public void ItweenExpand (Vector3 _pos)
	{
		transform.position = _pos;
		Vector3 tempPos = transform.position;
		// The z of -9.5 is forced after the requested position, so the popup draws at a fixed
		// depth whatever z the caller passes.
		tempPos.z = -9.5f;
		transform.position = tempPos;
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale",new Vector3(scaleTo, scaleTo, scaleTo),"time",time,"easetype", easetype));
		iTween.MoveBy(gameObject, iTween.Hash("y", moveBy,"time",time, "easetype", easetype, "oncomplete", "ItweenRetract"));
	}
	
	public void ItweenRetract ()
	{
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale",new Vector3(0, 0, 0),"delay",displayTime,"time",time,"easetype",easetype));
		iTween.MoveBy(gameObject, iTween.Hash("y", -moveBy,"delay",displayTime,"time",time, "easetype", easetype, "oncomplete", "Finish"));
	}
	
	public void Finish()
	{
		Vector3 tempPos = transform.position;
		tempPos.x = 60.0f;
		transform.position = tempPos;
		isActive = false;
	}
	
	public bool IsActive() 
	{
		return isActive;
	}

	public void DoHappyEnding (Vector3 _position)
	{
		isActive = true;
		audio.Play();
		ItweenExpand(_position);
	}
}
