using UnityEngine;

[System.Serializable]
public class BonusBugControl : MonoBehaviour {
	
	public TongueControl tc;
	public GameControl gc;
	public GameObject	death;
	
	public Vector3	hitPos = Vector3.zero;	//show we should destroy
	
	public bool		captured = false;
	
	public float hitDistance = 5.0f;		// this should always be greater than fly control so they can't be captured by player and reused for mirror flies
	
	public GameObject	spiderGraphic;
	
	// Use this for initialization
	public void Start () {
		
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		
	}
	
	// Update is called once per frame
	// these bonus flies have their positon influenced by cirlce controller, so we don't want to change their position here
	// this needs to do the work of marking it as captured, juicing it up and telling fly control 
	public void Update () {
		
		// only check for tongue capture if we haven't already captured it
		if( !captured ) {
			
			hitPos = transform.position;
			
			// Checked every frame until a hit, using a wider hitDistance than normal flies.
			if( tc.AmIHitByTongue( gameObject, hitDistance ) == true ) {
				
				//start sfx
				AudioSource.PlayClipAtPoint( audio.clip, transform.position );
				
				// spawn spider graphics, which has script attached
				GameObject spider = (GameObject)Instantiate( spiderGraphic, transform.position, transform.localRotation );
				
				
				// make spider appear under tongue
				tc.AmIHitByTongue( spider, hitDistance );
				
				
				// prevent repeated capture
				captured = true;
				
				// stop rotation so it doesnt station move out of graphics
				iTween.Stop( transform.parent.gameObject );
				
				// Destroys the parent, taking this bug with it.
				Destroy( gameObject.transform.parent.gameObject );
			}
		}
		
	}
	
	/// <summary>
	/// Any disable of this bug also destroys its parent, including when the bonus level deactivates
	/// objects.
	/// </summary>
	public void OnDisable() {
		GameObject.Destroy( gameObject.transform.parent.gameObject );
	}
}
