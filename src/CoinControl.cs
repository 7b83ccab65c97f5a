/*
 * Slides a coin sideways at a speed drawn once in Start, and destroys it once its timer reaches
 * life seconds.
 */
using UnityEngine;

[System.Serializable]
public class CoinControl: MonoBehaviour
{
	public float moveSpeed;
	public float life = 2;
	public float timer = 0;
	
	public float moveMin = -5;
	public float moveMax = 5;
	
	// Randomize it's pitch
	public virtual void Awake()
	{
		audio.pitch = Random.Range (0.9f, 1.1f);
	}
	
	/// <summary>
	/// Defaults allow -5 to 5 units per second; negative speeds move the coin left.
	/// </summary>
	public virtual void Start(){ moveSpeed = Random.Range(moveMin, moveMax); }
	
	public virtual void Update ()
	{
		Vector3 position = transform.position;
		position.x = position.x + (moveSpeed * Time.deltaTime);
		transform.position = position;
		
		timer += Time.deltaTime;
		if(timer >= life)
			Destroy(this.gameObject);
	}
}
