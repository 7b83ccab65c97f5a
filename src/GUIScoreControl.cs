using UnityEngine;

[System.Serializable]
public class GUIScoreControl: MonoBehaviour
{
	// Is score being displayed
	public bool IsActive = false;
	
	// Font size
	public Font fontSmall;
	public Font fontBig;
	public Color textColor = new Color(1,1,1,0.9f);
	
	// Display Text
	public exSpriteFont display;
	
	public ProfileManager pm;
	public GuiNewScore guiNewScore;
	
	// Called on startup
	public virtual void Start()
	{
		// Get our profile manager
		pm = GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager;
	}
	
	/// <summary>
	/// Empty, so show and hide calls from FrogControl have no effect here.
	/// </summary>
	public virtual void setActive(System.Object _active)
	{
	}
	
	// Change the score on the fly
	public virtual void setScore(int _score)
	{
		// Every score change is sent as a possible high score, not only at game end.
		pm.SubmitHighScore(_score);
		
		guiNewScore.DoScore(_score);
	}
	
	public virtual void setText(string _text)
	{
		Debug.LogWarning("Nothing to set text");
	}
}
