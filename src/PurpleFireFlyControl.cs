/*
 * Moves a sprite around the screen at random. Start finds the tongue and game controllers by
 * object name, places the object at a random point (x from -14 to 14, y from -20 to 25) and calls
 * Move. Each Move picks a target within 5 units on x and y and tweens there over minMoveTime to
 * maxMoveTime seconds. The tween's oncomplete calls Move again, so each arrival starts the next
 * leg.
 */
using UnityEngine;

[System.Serializable]
public class PurpleFireFlyControl : MonoBehaviour 
{
	public TongueControl		tc;
	public GameControl			gc;
	
	public float				minMoveTime = 5.0f;
	public float				maxMoveTime = 10.0f;
	
	public iTween.EaseType easeType;
	
	
	public void Start() 
	{
		tc =		GameObject.Find( "Tongue" ).GetComponent( typeof( TongueControl ) ) as TongueControl;
		
		gc =		GameObject.Find( "GameControl" ).GetComponent( typeof( GameControl ) ) as GameControl;
		
		Vector3 p =				transform.position;
		p.x =					UnityEngine.Random.Range( -14.0f, 14.0f );
		transform.position =	p;
		
		p =						transform.position;
		p.y =					UnityEngine.Random.Range( -20.0f, 25.0f );
		transform.position  =	p;
		
		Move();
	}
	
	
	
	public void Move() {
		
		
		// Get x and y
		float x =				transform.position.x + UnityEngine.Random.Range( -5.0f, 5.0f );
		float y =				transform.position.y + UnityEngine.Random.Range( -5.0f, 5.0f );
		
		float timeout =			0.0f;
		
		while( Vector3.Distance( transform.position,  new Vector3( x, y, transform.position.z ) ) > 10.0f ) {
			
			x =				transform.position.x + UnityEngine.Random.Range( -5.0f, 5.0f );
			y =				transform.position.y + UnityEngine.Random.Range( -5.0f, 5.0f );
			
			timeout +=		Time.deltaTime;
			if( timeout > 0.2f ) {
				break;
			}
			
		}
		
		float time =			UnityEngine.Random.Range( minMoveTime, maxMoveTime );
		
		// There is no islocal flag here, so x and y are world coordinates, unlike the panel tweens
		// that pass islocal.
		iTween.MoveTo( this.gameObject, iTween.Hash( "x",x, "y",y, "time", time, "oncomplete", "Move", "easetype", easeType ) ); 
		
	}
}
