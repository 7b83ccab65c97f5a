/*
 * At startup, finds the ProfileManager and shows its stored high score through the linked
 * GuiNewScore; calling UpdateHighScore again refreshes it.
 */
using UnityEngine;

[System.Serializable]
public class HighScoreDisplay : MonoBehaviour {

	private exSpriteFont myText;
	private ProfileManager pm;
	public GuiNewScore guiHighScore;

	public void Start ()
	{
		myText = GetComponent(typeof(exSpriteFont)) as exSpriteFont;
		pm = GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager;
		
		UpdateHighScore();
	}
	
	public void UpdateHighScore ()
	{
		guiHighScore.DoScore(pm.GetHighScore());
	}
}
