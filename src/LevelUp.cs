/*
 * Shows a level-number popup. DoLevelUp sets LevelNumber, when assigned, to the atlas frame whose
 * index equals the level, then plays the grow-and-rise, hold, shrink-and-fall iTween chain from
 * the scene origin. The chain ends in Finish, which parks the popup at x = 60 and clears isActive.
 */
using UnityEngine;

[System.Serializable]
public class LevelUp : MonoBehaviour
{
	public exAtlas levelAtlas;
	public exSprite LevelNumber;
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
			doTest = false;
			// Integer Random.Range excludes its upper bound, so the test picks a level from 0 to
			// 10.
			int randomNumber = UnityEngine.Random.Range(0,11);
			DoLevelUp(randomNumber);
		}
	}
	
	public void ItweenExpand ()
	{
		// The popup always starts at the origin with z = 1, whatever its previous position.
		transform.position = new Vector3(0.0f,0.0f,0.0f);
		Vector3 tempPos = transform.position;
		tempPos.z = 1.0f;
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
	
	public void DoLevelUp (int _level)
	{
		isActive = true;
		if(LevelNumber != null)
			LevelNumber.SetSprite(levelAtlas, _level, false);
		
		ItweenExpand();
	}
}
