using UnityEngine;

[System.Serializable]
public class ChainText : MonoBehaviour
{
	public float time;
	public float scaleTo;
	public iTween.EaseType easeType;
	public float fadeSpeed;
	bool doFadeOut;
	exSpriteFont myText;
	
	public ChainText()
	{
		time = 1;
		scaleTo = 1.2F;
		fadeSpeed = 1;
	}
	
	public virtual void Awake()
	{
		myText = GetComponent(typeof(exSpriteFont)) as exSpriteFont;
	}
	
	/// <summary>
	/// All three colours start transparent, so the text stays invisible until SetText.
	/// </summary>
	public virtual void Start()
	{
		float alpha;
		Color color;
		alpha = 0;
		color = myText.topColor;
		color.a = alpha;
		myText.topColor = color;
		alpha = 0;
		color = myText.botColor;
		color.a = alpha;
		myText.botColor = color;
		alpha = 0;
		color = myText.outlineColor;
		color.a = alpha;
		myText.outlineColor = color;
	}
	
	public virtual void Update()
	{
		bool removeThis;
		float alpha;
		Color color;
		removeThis = true;
		if (doFadeOut == removeThis) {
			alpha = myText.topColor.a - Time.deltaTime * fadeSpeed;
			color = myText.topColor;
			color.a = alpha;
			myText.topColor = color;
			alpha = myText.botColor.a - Time.deltaTime * fadeSpeed;
			color = myText.botColor;
			color.a = alpha;
			myText.botColor = color;
			alpha = myText.outlineColor.a - Time.deltaTime * fadeSpeed;
			color = myText.outlineColor;
			color.a = alpha;
			myText.outlineColor = color;
			// The loop stops on the top colour only; the other colours are assumed to fade at the
			// same rate.
			if (myText.topColor.a <= 0) {
				doFadeOut = false;
			}
		}
	}
	
	public virtual void FadeOut()
	{
		doFadeOut = true;
	}
	
	/// <summary>
	/// SetText restores full alpha and cancels any fade in progress, so the text can be reused.
	/// </summary>
	public virtual void SetText(string _text)
	{
		myText.text = _text;
		float alpha;
		Color color;
		alpha = 1;
		color = myText.topColor;
		color.a = alpha;
		myText.topColor = color;
		alpha = 1;
		color = myText.botColor;
		color.a = alpha;
		myText.botColor = color;
		alpha = 1;
		color = myText.outlineColor;
		color.a = alpha;
		myText.outlineColor = color;
		doFadeOut = false;
	}
	
	public virtual void Main()
	{
	}
}
