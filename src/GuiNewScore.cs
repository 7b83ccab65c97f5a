/*
 * Shows a score of up to five digits as atlas sprites, one per decimal place, and can animate the
 * display in and out. DoScore picks how many place sprites to show from the value's size and sets
 * each to its digit's atlas frame. When alignLeft is set, it also shifts the object from
 * basePosition so that shorter numbers start at the same left edge. ItweenExpand grows scaleHolder
 * and raises the object; iTween then calls ItweenRetract, which shrinks and lowers it after
 * displayTime and finally calls Finish to park it aside and clear isActive.
 */
using UnityEngine;

[System.Serializable]
public class GuiNewScore : MonoBehaviour
{
	public exAtlas comboAtlas;
	public exSprite Ones;
	public exSprite Tens;
	public exSprite Hundreds;
	public exSprite Thousands;
	public exSprite TenThousands;
	public Texture2D plusTexture;
	/// <summary>
	/// Setting doTest in the Inspector makes the next Update show a random score from 0 to 99998,
	/// because integer Random.Range excludes its upper bound; the flag clears itself so it fires
	/// once.
	/// </summary>
	public bool doTest = false;
	public float scaleTo = 1;
	public float time = 0.33f;
	public iTween.EaseType easetype;
	public float displayTime = 1;
	public float moveBy = 5;
	public GameObject scaleHolder;
	public bool isActive;
	/// <summary>
	/// The object moves by posAdjust times (5 minus the digit count), so with the default (-2,0,0)
	/// a two-digit score sits 6 units left of basePosition.
	/// </summary>
	public Vector3 posAdjust = new Vector3(-2, 0, 0);
	public bool alignLeft = true;
	public Vector3 basePosition;
	
	/// <summary>
	/// Captures the resting position once, before any script's Start asks for a score, so every
	/// left-aligned shift is measured from it and never accumulates.
	/// </summary>
	public void Awake ()
	{
		basePosition = transform.position;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (doTest)
		{
			doTest = false;
			int randomNumber = UnityEngine.Random.Range(0,99999);
			DoScore(randomNumber);
		}
	}
	
	public void ItweenExpand (Vector3 _pos)
	{
		transform.position = _pos;
		Vector3 tempPos = transform.position;
		tempPos.z = -3.0f;
		transform.position = tempPos;
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale",new Vector3(scaleTo, scaleTo, scaleTo),"time",time,"easetype", easetype));
		// The oncomplete strings are sent by name to this object, so renaming ItweenRetract or
		// Finish breaks the chain that eventually resets isActive.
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
		// Moving x to 60 sets the display aside between uses instead of disabling it.
		tempPos.x = 60.0f;
		transform.position = tempPos;
		isActive = false;
	}
	
	public bool IsActive() 
	{
		return isActive;
	}
	
	public void DoScore (int _comboScore)
	{
		isActive = true;
		if(_comboScore < 10)
		{
			if(alignLeft)
				transform.position = basePosition + (posAdjust*4);
			Ones.renderer.enabled = true;
			Tens.renderer.enabled = false;
			Hundreds.renderer.enabled = false;
			Thousands.renderer.enabled = false;
			TenThousands.renderer.enabled = false;
			// Each digit d uses atlas frame d + 12; for a score of 42, Ones gets frame 14 and Tens
			// gets frame 16, since (42/10)%10 = 4.
			Ones.SetSprite(comboAtlas, _comboScore + 12, false);
		}
		else if(_comboScore >= 10 && _comboScore < 100)
		{
			if(alignLeft)
				transform.position = basePosition + (posAdjust*3);
			Ones.renderer.enabled = true;
			Tens.renderer.enabled = true;
			Hundreds.renderer.enabled = false;
			Thousands.renderer.enabled = false;
			TenThousands.renderer.enabled = false;
			Ones.SetSprite(comboAtlas, _comboScore%10 + 12, false);
			Tens.SetSprite(comboAtlas, ((_comboScore/10)%10) + 12, false);
		}
		else if(_comboScore >= 100 && _comboScore < 1000)
		{
			if(alignLeft)
				transform.position = basePosition + (posAdjust*2);
			Ones.renderer.enabled = true;
			Tens.renderer.enabled = true;
			Hundreds.renderer.enabled = true;
			Thousands.renderer.enabled = false;
			TenThousands.renderer.enabled = false;
			Ones.SetSprite(comboAtlas, _comboScore%10 + 12, false);
			Tens.SetSprite(comboAtlas, ((_comboScore/10)%10) + 12, false);
			Hundreds.SetSprite(comboAtlas, ((_comboScore/100)%10) + 12, false);
		}
		else if(_comboScore >= 1000 && _comboScore < 10000)
		{
			if(alignLeft)
				transform.position = basePosition + (posAdjust*1);
			Ones.renderer.enabled = true;
			Tens.renderer.enabled = true;
			Hundreds.renderer.enabled = true;
			Thousands.renderer.enabled = true;
			TenThousands.renderer.enabled = false;
			Ones.SetSprite(comboAtlas, _comboScore%10 + 12, false);
			Tens.SetSprite(comboAtlas, ((_comboScore/10)%10) + 12, false);
			Hundreds.SetSprite(comboAtlas, ((_comboScore/100)%10) + 12, false);
			Thousands.SetSprite(comboAtlas, ((_comboScore/1000)%10) + 12, false);
		}
		else
		{
			// Each place is taken modulo 10, so values of 100000 or more show only their lowest
			// five digits.
			if(alignLeft)
				transform.position = basePosition + (posAdjust*0);
			Ones.renderer.enabled = true;
			Tens.renderer.enabled = true;
			Hundreds.renderer.enabled = true;
			Thousands.renderer.enabled = true;
			TenThousands.renderer.enabled = true;
			Ones.SetSprite(comboAtlas, _comboScore%10 + 12, false);
			Tens.SetSprite(comboAtlas, ((_comboScore/10)%10) + 12, false);
			Hundreds.SetSprite(comboAtlas, ((_comboScore/100)%10) + 12, false);
			Thousands.SetSprite(comboAtlas, ((_comboScore/1000)%10) + 12, false);
			TenThousands.SetSprite(comboAtlas, ((_comboScore/10000)%10) + 12, false);
		}
	}
}
