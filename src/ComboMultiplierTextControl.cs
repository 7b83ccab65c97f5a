using UnityEngine;

[System.Serializable]
public class ComboMultiplierTextControl: MonoBehaviour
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
	
	/// <summary>
	/// Nothing times this text out; it stays until dontShowComboBonus hides it.
	/// </summary>
	public virtual void Update (){}
	
	public virtual void doShowComboBonus(System.Object _combomultiplier)
	{
		// Show the multiplier
		guiText.enabled = true;
		// The value is joined as text, so any object prints through its ToString.
		guiText.text = "COMBOS:  " + _combomultiplier;
		displayCombo = true;
		
		// Reset colors
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
	}
	
	public virtual void dontShowComboBonus()
	{
		guiText.enabled = false;
	}
}
