using UnityEngine;

[System.Serializable]
public class ComboPointsTextControl: MonoBehaviour
{
	public float DisplayTime = 2;
	public float DisplayTimer = 0;
	public bool displayPoints = false;
	
	// Font size
	public Font fontSmall;
	public Font fontBig;
	
	// Effect
	public GameObject visualEffect;
	
	public float colRed = 0;
	public float colGreen = 0.2f;
	public float colBlue = 1;
	public float colAlpha = 0.8f;
	
	public bool bFade = false;
	
	/// <summary>
	/// Font picked by device width, same rule as the other combo texts.
	/// </summary>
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
		// Check to see if we want to show points
		if(displayPoints == true)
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
				displayPoints = false;
			}
		}
	}
	
	/// <summary>
	/// Like the bonus text, a repeat call keeps the running DisplayTimer, so the new points show
	/// for only the time left.
	/// </summary>
	public virtual void doShowPointsBonus(System.Object _points, bool _fade)
	{
		bFade = _fade;
		
		// Show the bonus points and activate their timer to remove them
		guiText.enabled = true;
		guiText.text = "POINTS " + _points;
		displayPoints = true;
		
		// Reset colors
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
	}
}
