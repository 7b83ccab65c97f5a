/*
 * Drives a text label that starts invisible, turns fully opaque when SetText is called, and fades
 * out after FadeOut. Awake caches the exSpriteFont for Start, Update and SetText. The top, bottom
 * and outline colours always get the same alpha change.
 */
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
	
	public virtual void Start()
	{
		Color color = myText.topColor;
		color.a = 0;
		myText.topColor = color;
		color = myText.botColor;
		color.a = 0;
		myText.botColor = color;
		color = myText.outlineColor;
		color.a = 0;
		myText.outlineColor = color;
	}
	
	public virtual void Update()
	{
		if (doFadeOut == true) {
			Color color = myText.topColor;
			// At fadeSpeed 1 the fade from alpha 1 to 0 takes one second.
			color.a = color.a - Time.deltaTime * fadeSpeed;
			myText.topColor = color;
			color = myText.botColor;
			color.a = color.a - Time.deltaTime * fadeSpeed;
			myText.botColor = color;
			color = myText.outlineColor;
			color.a = color.a - Time.deltaTime * fadeSpeed;
			myText.outlineColor = color;
			// Only the top alpha is checked, since the other two colours fall by the same amount
			// in the same frame.
			if (myText.topColor.a <= 0) {
				doFadeOut = false;
			}
		}
	}
	
	public virtual void FadeOut()
	{
		doFadeOut = true;
	}
	
	public virtual void SetText(string _text)
	{
		myText.text = _text;
		Color color = myText.topColor;
		color.a = 1;
		myText.topColor = color;
		color = myText.botColor;
		color.a = 1;
		myText.botColor = color;
		color = myText.outlineColor;
		color.a = 1;
		myText.outlineColor = color;
		// Cancels a fade that is in progress, so the new text stays visible.
		doFadeOut = false;
	}
}
