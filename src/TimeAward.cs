/*
 * Plays a particle trail. Finish spawns the final explosion, stops emitting, removes the child
 * sprite, adds time through GameControl and plays the bonus sound. Update then destroys the object
 * once every remaining particle has died.
 */
using UnityEngine;

[System.Serializable]
public class TimeAward : MonoBehaviour {
	
	public bool doDestroy = false;
	public ParticleEmitter pE;
	public float speed = 5.0f;
	public GameObject finalExplode;
	
	//references
	public GameControl gameControl;
	public AudioManager am;
	
	// Use this for initialization
	public void Start () {
		
		pE = (ParticleEmitter) GetComponentInChildren(typeof(ParticleEmitter));
		
		gameControl = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		am = GameObject.Find("__AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
	}
	
	// Update is called once per frame
	public void Update () {
		// Waiting for particleCount to reach zero lets particles already emitted fade out before
		// the object goes.
		if( doDestroy == true && pE.particleCount <= 0 )
			Destroy(gameObject);
		
	}
	
	public void Finish()
	{
		Vector3 position = transform.position;
		position.z = -5;
		position.y -= 1;
		
		Instantiate( finalExplode, position, Quaternion.identity );
		
		doDestroy = true;
		pE.emit = false;
		
		Destroy( ((exSprite) GetComponentInChildren(typeof(exSprite))).gameObject );
		
		gameControl.AddTime();
		am.PlayFX(AudioFX.BonusTimeAwarded, 1.0f );
	}
	
}
