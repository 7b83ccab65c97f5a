/*
 * Plays a one-shot flash: Explode places the sprite with a z offset, rotates it and restarts an
 * alpha fade from alphaStart to alphaEnd over fadeDuration. Update does nothing while the renderer
 * is off. On the frame after the fade ends, Update hides the sprite and parks it at (-50, -50),
 * unless debug is set, in which case it explodes again in place.
 */
using UnityEngine;

[System.Serializable]
public class DiamondFlash : MonoBehaviour
{
	public bool doFlash;
	public float fadeDuration;
	public float fadeTimer;
	public float alphaStart;
	public float alphaEnd;
	public float ZOffset;
	public exSprite sprite;
	public bool debug;
	
	public DiamondFlash()
	{
		fadeDuration = 0.5F;
		alphaStart = 1;
		ZOffset = -1;
	}
	
	public virtual void Start()
	{
		sprite = (exSprite)GetComponent(typeof(exSprite));
	}
	
	public virtual void Update()
	{
		if (!this.renderer.enabled) {
			return;
		}
		if (!doFlash) {
			if (!debug) {
				this.transform.position = new Vector3(-50, -50, 0);
				this.transform.rotation = Quaternion.identity;
				this.renderer.enabled = false;
				return;
			} else {
				Explode(this.transform.position, 0);
			}
		}
		fadeTimer += Time.deltaTime;
		float t = fadeTimer / fadeDuration;
		Color color = sprite.color;
		color.a = Mathf.Lerp(alphaStart, alphaEnd, t);
		sprite.color = color;
		if (t >= 1) {
			doFlash = false;
		}
	}
	
	public virtual void Explode(Vector3 _pos, float _rot)
	{
		// Rotate adds to the current rotation; rotation resets to identity only when the flash is
		// parked.
		this.transform.Rotate(new Vector3(0, 0, _rot));
		this.renderer.enabled = true;
		this.transform.position = _pos;
		Vector3 pos = this.transform.position;
		pos.z = pos.z + ZOffset;
		this.transform.position = pos;
		Color color = sprite.color;
		color.a = alphaStart;
		sprite.color = color;
		doFlash = true;
		fadeTimer = 0;
	}
}
