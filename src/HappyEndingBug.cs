/*
 * A flying bug launched by StartPos from a screen edge with a random direction, speed and spin.
 * Update then moves it under gravity each frame until it leaves the play area, where it is
 * destroyed, or until the tongue touches it. On capture it stops moving, fires the hit particle
 * effect for one frame and asks GameControl for an explosion, passing its name, which StartPos
 * sets from bugName.
 */
using UnityEngine;

[System.Serializable]
public class HappyEndingBug : MonoBehaviour
{
	public TongueControl tc;
	public GameControl gc;
	public bool captured = false;
	public ParticleEmitter trailEmitter;
	public ParticleEmitter hitEffect;
	public float hitDistance = 5f;
	public Vector3 gravity = new Vector3(0f, -5f, 0f);
	public Vector3 startPos = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public bool startLeft;
	public float minXVel = 15f;
	public float maxXVel = 20f;
	public float minYVel = 5f;
	public float maxYVel = 10f;
	public float minSpinTime = 0.5f;
	public float maxSpinTime  = 3f;
	public float spinTime;
	public string bugName;
	
	// Use this for initialization
	public void Start ()
	{
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		if(hitEffect != null)
			hitEffect.emit = false;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Turning emit off here, on the frame after capture turned it on, limits the hit effect to
		// a single frame of emission.
		if(hitEffect != null && hitEffect.emit == true)
			hitEffect.emit = false;
		if(!captured)
		{
			// Position advances with the old velocity before gravity updates it, a simple
			// per-frame Euler step.
			transform.position += velocity * Time.deltaTime;
			velocity += gravity * Time.deltaTime;
			
			if (transform.position.x < -26 || transform.position.x > 26 || transform.position.y < -32) 
			{
				Destroy(gameObject);
				return;
			}
			
			if(tc.AmIHitByTongue(gameObject, hitDistance) == true)
			{
				captured = true;
				if(hitEffect != null)
					hitEffect.emit = true;
				gc.CreateBugExplosion(transform.position, name);
			}
		}
	}
	
	public void StartPos (Vector3 _start)
	{
		startPos = _start;
		
		// These are exact float comparisons: only a start at exactly x = -25 flies rightward, and
		// only start heights of exactly 20, 0 or -20 change the y range.
		if(startPos.x == -25)
			startLeft = true;
		else
			startLeft = false;
		
		if(startPos.y == 20)
		{
			maxYVel = 0.3f;
			minYVel = -1f;
		}
		if(startPos.y == 0)
		{
			maxYVel = 1f;
			minYVel = -1f;
		}
		if(startPos.y == -20)
		{
			maxYVel = 1f;
			minYVel = 0f;
		}		
		velocity.x = Random.Range(minXVel, maxXVel);
		if(!startLeft)
			velocity.x *= -1f;
		velocity.y = Random.Range(minYVel, maxYVel);
		velocity.Normalize();
		// Normalising keeps only the direction of the random x and y values; speed is drawn
		// separately from 25 to 45. For example, x = 15 and y = 0.3 give a nearly horizontal
		// launch.
		velocity *= Random.Range(25f, 45f);
		transform.position = startPos;
		name = bugName;
		spinTime = Random.Range(minSpinTime, maxSpinTime);
		iTween.RotateBy(gameObject, iTween.Hash("z",1,"time",spinTime,"looptype","loop","easetype",iTween.EaseType.linear));
		
	}

	public void Sleep () 
	{
		if (trailEmitter != null) {
			trailEmitter.ClearParticles();
			trailEmitter.emit = false;
			trailEmitter.Simulate(1);
			trailEmitter.emit = true;
		}
	}
}
