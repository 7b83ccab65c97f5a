/*
 * Grows the object to maxScale over explosionDuration while fading each exSprite on it or its
 * children. It destroys itself when the scale tween completes.
 */
using UnityEngine;

[System.Serializable]
public class BugCatchExplosion : MonoBehaviour
{
	public float maxScale;
	public float explosionDuration;
	float fadeSpeed;
	public Component[] sprites;
	
	public BugCatchExplosion()
	{
		maxScale = 2;
		explosionDuration = 0.2F;
	}
	
	public virtual void Start()
	{
		sprites = this.GetComponentsInChildren(typeof(exSprite));
		// Alpha drops by 1/explosionDuration per second: with 0.2 s, a sprite at alpha 1 reaches 0
		// just as the scale ends.
		fadeSpeed = 1 / explosionDuration;
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(maxScale, maxScale, maxScale), "time", explosionDuration, "oncomplete", "Finish"));
	}
	
	public virtual void Update()
	{
		foreach (Component sprite in sprites) {
			Color color = ((exSprite)sprite).color;
			color.a = ((exSprite)sprite).color.a - Time.deltaTime * fadeSpeed;
			((exSprite)sprite).color = color;
		}
	}
	
	public virtual void Finish()
	{
		Destroy(this.gameObject);
	}
}
