using UnityEngine;

[System.Serializable]
public class ComboBonusTextControl: MonoBehaviour
{
	public float DisplayTime = 2;
	public float DisplayTimer = 0;
	public bool displayCombo = false;
	
	// Font size
	public Font fontSmall;
	public Font fontBig;
	
	public float colRed = 0;
	public float colGreen = 0.2f;
	public float colBlue = 1;
	public float colAlpha = 0.8f;
	
	public bool bFade = false;
	
	public virtual void Start()
	{
		// Decide how big the font is based on the size of our iphone screen
		if(Screen.currentResolution.width > 480) 
			guiText.font = fontBig;
		else
			guiText.font = fontSmall;
		
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
		
		guiText.enabled = false;
	}
	
	public virtual void Update ()
	{
		// Check to see if we want to show combo bonus
		if(displayCombo == true)
		{
			// Increment the timer and check if we need to remove it
			DisplayTimer += Time.deltaTime;
			
			// Are we fading out?
			if(bFade == true)
				guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha - (colAlpha * (DisplayTimer * (1/DisplayTime))));
			
			// Should we stop showing it now
			if(DisplayTimer > DisplayTime)
			{
				DisplayTimer = 0;
				guiText.enabled = false;
				displayCombo = false;
			}
		}
	}
	
	/// <summary>
	/// Calling again while shown replaces the text and colour but does not reset DisplayTimer, so a
	/// repeated bonus leaves with the first one's time.
	/// </summary>
	public virtual void doShowComboBonus(System.Object _multiplier, bool _fade)
	{
		bFade = _fade;
		
		// Show the multiplier
		guiText.enabled = true;
		guiText.text = "COMBO BONUS X " + _multiplier;
		displayCombo = true;
		
		// Reset colors
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
	}
}
