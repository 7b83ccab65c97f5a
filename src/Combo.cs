/*
 * Shows a combo number as digit sprites that pop up at a given spot, hold, then fall back. DoCombo
 * marks the combo active, picks which digit sprites show and their atlas frames, then calls
 * ItweenExpand. That method scales scaleHolder up and moves the object up by moveBy. The move's
 * oncomplete runs ItweenRetract, and the retract move's oncomplete runs Finish.
 */
using UnityEngine;

[System.Serializable]
public class Combo : MonoBehaviour
{
	public exAtlas comboAtlas;
	public exSprite Ones;
	public exSprite Tens;
	public exSprite Hundreds;
	public exSprite Thousands;
	public Texture2D plusTexture;
	public bool doTest;
	public float scaleTo;
	public float time;
	public iTween.EaseType easetype;
	public float displayTime;
	public float moveBy;
	public GameObject scaleHolder;
	public bool isActive;
	
	public Combo()
	{
		scaleTo = 1;
		time = 0.33F;
		displayTime = 1;
		moveBy = 5;
	}
	
	public virtual void Start()
	{
		scaleHolder.transform.localScale = Vector3.zero;
	}
	
	public virtual void Update()
	{
		// Test hook: setting doTest shows a random combo from 0 to 99 at the origin.
		if (doTest) {
			doTest = false;
			int comboScore = Random.Range(0, 100);
			DoCombo(comboScore, new Vector3(0, 0, 0));
		}
	}
	
	public virtual void ItweenExpand(Vector3 _pos)
	{
		this.transform.position = _pos;
		Vector3 pos = this.transform.position;
		// Only z is forced, to -3; x and y come from _pos.
		pos.z = -3;
		this.transform.position = pos;
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale", new Vector3(scaleTo, scaleTo, scaleTo), "time", time, "easetype", easetype));
		iTween.MoveBy(this.gameObject, iTween.Hash("y", moveBy, "time", time, "easetype", easetype, "oncomplete", "ItweenRetract"));
	}
	
	public virtual void ItweenRetract()
	{
		iTween.ScaleTo(scaleHolder, iTween.Hash("scale", new Vector3(0, 0, 0), "delay", displayTime, "time", time, "easetype", easetype));
		iTween.MoveBy(this.gameObject, iTween.Hash("y", -moveBy, "delay", displayTime, "time", time, "easetype", easetype, "oncomplete", "Finish"));
	}
	
	public virtual void Finish()
	{
		Vector3 pos = this.transform.position;
		pos.x = 60;
		this.transform.position = pos;
		// Cleared last, so IsActive stays true until the retract move has finished.
		isActive = false;
	}
	
	public virtual bool IsActive()
	{
		return isActive;
	}
	
	public virtual void DoCombo(int _comboScore, Vector3 _position)
	{
		isActive = true;
		// Digit d uses atlas frame d + 1, and the sprite one place above the highest digit gets
		// frame 0: for 7, Ones shows frame 8 and Tens frame 0.
		if (_comboScore < 10) {
			this.Ones.renderer.enabled = true;
			this.Tens.renderer.enabled = true;
			this.Hundreds.renderer.enabled = false;
			this.Thousands.renderer.enabled = false;
			this.Ones.SetSprite(comboAtlas, _comboScore + 1, false);
			this.Tens.SetSprite(comboAtlas, 0, false);
		} else if (_comboScore >= 10 && _comboScore < 100) {
			this.Ones.renderer.enabled = true;
			this.Tens.renderer.enabled = true;
			this.Hundreds.renderer.enabled = true;
			this.Thousands.renderer.enabled = false;
			this.Ones.SetSprite(comboAtlas, _comboScore % 10 + 1, false);
			// For 42, Ones gets 2 + 1 = 3, Tens gets 4 + 1 = 5, and Hundreds gets frame 0.
			this.Tens.SetSprite(comboAtlas, _comboScore / 10 % 10 + 1, false);
			this.Hundreds.SetSprite(comboAtlas, 0, false);
		} else {
			this.Ones.renderer.enabled = true;
			this.Tens.renderer.enabled = true;
			this.Hundreds.renderer.enabled = true;
			this.Thousands.renderer.enabled = true;
			this.Ones.SetSprite(comboAtlas, _comboScore % 10 + 1, false);
			this.Tens.SetSprite(comboAtlas, _comboScore / 10 % 10 + 1, false);
			// For 123, Ones gets 4, Tens gets 3, Hundreds gets 2 and Thousands gets frame 0.
			this.Hundreds.SetSprite(comboAtlas, _comboScore / 100 % 10 + 1, false);
			this.Thousands.SetSprite(comboAtlas, 0, false);
		}
		ItweenExpand(_position);
	}
}
