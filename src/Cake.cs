/*
 * Throws a cake in from a random screen edge along a spinning ballistic path until the tongue
 * catches it or it leaves the play area. Init finds the TongueControl on the object named Tongue,
 * then picks side, velocity and spin in that order, since velocity depends on startPoint and
 * startLocation. Once captured is set, Captured returns true and the cake stops moving itself.
 */
using UnityEngine;

[System.Serializable]
public class Cake : MonoBehaviour
{
	public int startPoint;
	public Vector3 startLocation;
	public Vector3 velocity;
	public float spinSpeed;
	public float hitDistance;
	public bool captured;
	public Vector3 gravity;
	public TongueControl tc;
	
	public Cake()
	{
		hitDistance = 4;
		gravity = new Vector3(0, -9.8F, 0);
	}
	
	public virtual void Start()
	{
		Init();
	}
	
	public virtual void Init()
	{
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		ChooseStartPoint();
		ChooseStartVelocity();
		ChooseSpinSpeed();
	}
	
	public virtual void ChooseStartPoint()
	{
		// Integer Random.Range excludes the upper bound, so startPoint is 0 to 3: left, right,
		// bottom or top edge.
		startPoint = Random.Range(0, 4);
		Debug.Log("START SIDE: " + startPoint);
		switch (startPoint) {
		case 0:
			startLocation.x = -22;
			startLocation.y = Random.Range(-15F, 15F);
			startLocation.z = 0;
			break;
		case 1:
			startLocation.x = 22;
			startLocation.y = Random.Range(-15F, 15F);
			startLocation.z = 0;
			break;
		case 2:
			startLocation.x = Random.Range(-22F, 22F);
			startLocation.y = -32;
			startLocation.z = 0;
			break;
		case 3:
			startLocation.x = Random.Range(-22F, 22F);
			startLocation.y = 32;
			startLocation.z = 0;
			break;
		}
		Debug.Log("START LOCATION: " + startLocation);
		this.transform.position = startLocation;
	}
	
	public virtual void ChooseStartVelocity()
	{
		switch (startPoint) {
		case 0:
			velocity.x = Random.Range(5F, 15F);
			velocity.y = Random.Range(5F, 15F);
			velocity.z = 0;
			break;
		case 1:
			// Negative x sends a cake from the right edge back toward the centre.
			velocity.x = Random.Range(-5F, -15F);
			velocity.y = Random.Range(5F, 15F);
			velocity.z = 0;
			break;
		case 2:
			// Cakes from the top or bottom drift toward the horizontal centre: x >= 0 gets
			// leftward speed.
			if (startLocation.x >= 0) {
				velocity.x = Random.Range(-5F, -15F);
			} else {
				velocity.x = Random.Range(5F, 15F);
			}
			// Upward speed of 15 to 25 against gravity -9.8 carries the cake up: at 20 it rises
			// for about 2 s and about 20 units.
			velocity.y = Random.Range(15F, 25F);
			velocity.z = 0;
			break;
		case 3:
			if (startLocation.x >= 0) {
				velocity.x = Random.Range(-5F, -15F);
			} else {
				velocity.x = Random.Range(5F, 15F);
			}
			velocity.y = Random.Range(-5F, -15F);
			velocity.z = 0;
			break;
		}
		Debug.Log("VELOCITY: " + velocity);
	}
	
	public virtual void ChooseSpinSpeed()
	{
		spinSpeed = Random.Range(-50F, 50F);
	}
	
	public virtual void Update()
	{
		if (!Captured()) {
			MoveCake();
			SpinCake();
			if (CakeOutSideScreen()) {
				Destroy(this.gameObject);
			}
		}
	}
	
	public virtual void MoveCake()
	{
		// Position advances before gravity updates velocity, so each frame moves with the velocity
		// from the start of that frame.
		this.transform.position = this.transform.position + velocity * Time.deltaTime;
		velocity = velocity + gravity * Time.deltaTime;
	}
	
	public virtual void SpinCake()
	{
		this.transform.Rotate(new Vector3(0, 0, 1) * spinSpeed * Time.deltaTime);
	}
	
	public virtual bool Captured()
	{
		bool hit;
		hit = true;
		if (tc.AmIHitByTongue(this.gameObject, hitDistance) == hit) {
			tc.AddMeToTongue(this.gameObject, (int)hitDistance);
			captured = true;
		}
		return captured;
	}
	
	public virtual bool CakeOutSideScreen()
	{
		bool outOfBound;
		outOfBound = false;
		// The bounds are ±25 in x and ±35 in y, beyond the spawn edges of ±22 and ±32, so a new
		// cake starts inside them.
		if ((this.transform.position.x < -25 || this.transform.position.x > 25) || (this.transform.position.y > 35 || this.transform.position.y < -35)) {
			outOfBound = true;
		}
		return outOfBound;
	}
	
	public virtual void FadeOut()
	{
	}
}
