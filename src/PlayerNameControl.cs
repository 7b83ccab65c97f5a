/*
 * Shows the player's name in a GUIText and keeps it in PlayerPrefs under the key held in
 * frogTongueName. Start picks a font by screen width and loads the name, storing the placeholder
 * when none is saved. Touching the text opens the on-screen keyboard, and Update copies the
 * finished keyboard text back into the label and into PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class PlayerNameControl : MonoBehaviour 
{
	
	public Font				fontSmall;
	public Font				fontBig;
	
	public string			frogTongueName;			// player pref key
	public string			playerName;
	
	public iPhoneKeyboard	keyboard;
	
	public bool				doSave;
	
	
	public PlayerNameControl() {
		frogTongueName = "idtPlayerName";
	}
	
	
	public void Start() {
		
		if( Screen.width > 480 ) {
			
			// retina
			GetComponent< GUIText >().font =		fontBig;
			
		} else {
			
			GetComponent< GUIText >().font =		fontSmall;
		}
		
		GetComponent< GUIText >().material.color =		new Color( 0, 0, 0, 1.0f );
		GetComponent< GUIText >().enabled =				true;

		
		playerName	=		PlayerPrefs.GetString( frogTongueName );
		
		// An empty saved value and the placeholder itself both count as no name, so the
		// placeholder is written back and later loads take this branch as well.
		if( playerName == string.Empty || playerName == "Enter Name" ) {
			
			playerName	=		"Enter Name";
			
			PlayerPrefs.SetString( frogTongueName , playerName );
		}
		
		GetComponent< GUIText >().text =	playerName;
		
	}
	
	public void Update() {
			
		// Process touches...
		if( Input.touchCount > 0 ) {
			Touch			t =		Input.GetTouch( 0 );
			if( t.phase == TouchPhase.Began  ) {
				if( GetComponent< GUIText >().HitTest( t.position )  ) {
					
					// Open keyboard..
					doKeyBoard();
					
				}
			}
		}
		
		// Runs on every frame in which the opened keyboard reports done, saving the same text each
		// time.
		if( keyboard != null && keyboard.done == true ) {
			playerName =						keyboard.text;
			GetComponent< GUIText >().text =	playerName;
			PlayerPrefs.SetString( frogTongueName, playerName );
		}
		
		
	}
	
	public void doKeyBoard() {

		// Open input field with an initial text and select it instantly
		iPhoneKeyboard.hideInput = true;
		keyboard =	iPhoneKeyboard.Open ( playerName );
	}
	
	public void setPosition( Vector3 _pos ) {
		transform.position =		_pos;
	}
	
	public void setActive( object _active ) {
		
		
		// Only a boxed true enables the label; false, null or any other value disables it.
		if ( Equals( _active, true ) ) {
		
			GetComponent< GUIText >().enabled =			true;
			
		} else {
			
			GetComponent< GUIText >().enabled =			false;
		}
	}
	
	public void setText( object _text ) {
		GetComponent< GUIText >().text =		( ( string ) _text );
		GetComponent< GUIText >().enabled =	true;
	}
}
