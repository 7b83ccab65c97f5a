using UnityEngine;

[System.Serializable]
public class ComboAwardControl: MonoBehaviour
{
	// Vars on how to animate the number for combo tongues
	public float time = 1.0f;
	public float scaleTo = 1.2f;
	public iTween.EaseType easeType;
	public float fadeOutSpeed = 1.0f;

	// Used to modify the fadeout manually
	private bool doFadeOut = false;
	private exSpriteFont myText;
	
	public float moveSpeed = 5.0f;
	public bool verticalScroll = true;
	public bool doPunchScale = false;

	// Called on startup
	public virtual void Awake()
	{
		// Handle the variables
		myText = GetComponent(typeof(exSpriteFont)) as exSpriteFont;
	}
	
	// Called on startup
	public virtual void Start()
	{
		// Check to see if we are doing a punch scale type affect
		if(doPunchScale)
		{
			// A punch scale returns to the original size, so fading and scrolling start at once
			// instead of waiting for oncomplete.
			iTween.PunchScale(this.gameObject, iTween.Hash("time", time, "amount", new Vector3(scaleTo,scaleTo,scaleTo), "easetype", easeType, "oncomplete", "FadeOut"));
			
			// Set the ability for it to fade out
			doFadeOut = true;
		}
		else
		{
			// Grows from zero; fading begins only when the ScaleTo oncomplete calls FadeOut.
			transform.localScale = new Vector3(0,0,0);
			iTween.ScaleTo(this.gameObject, iTween.Hash("time", time, "scale", new Vector3(scaleTo,scaleTo,scaleTo), "easetype", easeType, "oncomplete", "FadeOut"));
		}
	}
	
	// Called every frame
	public virtual void Update ()
	{
			// Check to see if we can fade it out
			if(doFadeOut == true)
			{		
				// Should we scroll vertically
				if(verticalScroll)
				{
					Vector3 position = transform.position;
					position.y = position.y + (moveSpeed * Time.deltaTime);
					transform.position = position;
				}
				
				// Get the new alpha settings
				Color topColor = myText.topColor;
				// All three colours fade at the same rate, e.g. at fadeOutSpeed 1 an opaque text
				// is gone in one second.
				topColor.a = topColor.a - (Time.deltaTime * fadeOutSpeed);
				myText.topColor = topColor;
				
				Color botColor = myText.botColor;
				botColor.a = botColor.a - (Time.deltaTime * fadeOutSpeed);
				myText.botColor = botColor;
				
				Color outlineColor = myText.outlineColor;
				outlineColor.a = outlineColor.a - (Time.deltaTime * fadeOutSpeed);
				myText.outlineColor = outlineColor;
				
				// Check for death
				if(myText.topColor.a <= 0){ Destroy(this.gameObject); }
			}
	}
	
	// Called when the items scale is done, called by iTween's onComplete option
	public virtual void FadeOut()
	{
		doFadeOut = true;
	}
	
	// Called to override the text
	public virtual void SetText(string _text)
	{
		myText.text = _text;
	}
	
	// Kill scrolling
	public virtual void NoScroll()
	{
		verticalScroll = false;
	}
}
