/*
 * Switches a set of costly effects on or off together and remembers the choice in PlayerPrefs
 * under all_gfx__on, which defaults to on. Each toggle shows only the button for the opposite
 * action. It also writes the flags on the combo explosions, AI director, game control and battle
 * list, so all of those references must be assigned before Start.
 */
using UnityEngine;

[System.Serializable]
public class QualityControl : MonoBehaviour 
{
	public GameObject	gfxOnButton;
	public GameObject	gfxOffButton;
	
	public FrogComboExplosion	normalCombo;
	public FrogComboExplosion	colorCombo;
	
	public GameControl			gc;
	public BattleList			bl;
	
	public AIDirector			ai;
	
	
	public void Start() {
		// Chec kplayer prefs -> set graphic options
		if( PlayerPrefs.GetInt( "all_gfx__on", 1 ) == 1 ) {
			TurnOnAdvancedGraphics();
		} else {
			TurnOffAdvancedGraphics();
		}
		
	}
	
	public bool layersSet;
	
	public void Update() {
		// Done once, on the first Update rather than in Start; layersSet keeps it from repeating.
		if( layersSet == false ) {
			gfxOnButton.layer =		9;
			gfxOffButton.layer =	9;	
			layersSet = true;
		}
		
	}
	
	public void TurnOnAdvancedGraphics() {
		
		gfxOnButton.active =		false;
		gfxOffButton.active =		true;
		
		normalCombo.disabled =		false;
		colorCombo.disabled =		false;
		
		ai.EnableTrails();
		
		gc.enableFingerTrail =		true;
		gc.disableExplosions =		false;
		gc.disableDiamondFlash =	false;
		
		bl.enableSpiderParticles =	true;
		
		PlayerPrefs.SetInt( "all_gfx__on", 1 );
	}
	
	public void TurnOffAdvancedGraphics() {
		
		gfxOffButton.active =		false;
		gfxOnButton.active =		true;
		
		normalCombo.disabled =		true;
		colorCombo.disabled =		true;
		
		ai.DisableTrails();
		
		gc.enableFingerTrail =		false;
		gc.disableExplosions =		true;
		gc.disableDiamondFlash =	true;
		bl.enableSpiderParticles =	false;
		
		PlayerPrefs.SetInt( "all_gfx__on", 0 );
	}
	
	
	

}
