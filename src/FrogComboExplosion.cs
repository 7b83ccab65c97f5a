/*
 * Plays a one-shot flash. Explode snaps the object back to its start scale, colour and position
 * and shows it. Update then lerps colour, scale and optionally height over fadeDuration before
 * stopping. While idle the renderer is switched off each frame. In debug mode an idle frame calls
 * Explode, so the flash repeats.
 */
using UnityEngine;

[System.Serializable]
public class FrogComboExplosion : MonoBehaviour {

	// whether or not we are currently lerping (goes false when the lerp is complete)
	public bool doFlash = false;

	// how long the object should lerp over in seconds
	public float fadeDuration = 0.5f;
	
	// time elapsed since the lerp started
	public float fadeTimer = 0;
	public float alphaStart = 1.0f;
        public float alphaEnd = 0.0f;
        public Color startColor;
        public Color endColor;
        public Vector3 startScale;
        public Vector3 endScale;
        private Vector3 originalPos;
        public bool moveY;
        public float YMoveDistance = 4;
        
        public exSprite sprite;

        public bool debug = false;
        public bool disabled = false;

    public void Start () {
    	sprite = GetComponent(typeof(exSprite)) as exSprite;
    	// The position is captured once here, and every Explode resets to it, so moving the object
    	// afterwards does not move where the flash restarts.
    	originalPos = transform.position;
    }
    
    public void Update () {

				if(doFlash==false)
				{
				        if(!debug)
				        {
					if(renderer.enabled==true)
						renderer.enabled=false;
					return;
				        }
				        else
				        {
				                Explode();
				        }
				}
				
				fadeTimer+=Time.deltaTime;
				
				// With fadeDuration 0.5 and fadeTimer 0.25 the progress is 0.5, halfway. Unity's
				// Lerp functions clamp t to 0..1, so overshooting on the final frame leaves the
				// end values.
				var lerpProgress = fadeTimer/fadeDuration;
				
				sprite.color = Color.Lerp(startColor,endColor,lerpProgress);
				transform.localScale = Vector3.Lerp(startScale,endScale,lerpProgress);
				if(moveY==true)
				{
				// The object rises from originalPos.y to YMoveDistance above it over the same
				// progress.
				var yPos = Mathf.Lerp(originalPos.y,originalPos.y+YMoveDistance,lerpProgress);
				
				var tempPos = transform.position;
				tempPos.y = yPos;
				transform.position = tempPos;

				}
				
				if(lerpProgress>=1)
					    doFlash = false;
    }
    
	public void Explode() {
		// The disabled flag blocks both entry points, because ExplodeWithColor also ends in this
		// method.
		if ( disabled )
			return;
		
		transform.localScale = startScale;
		sprite.color = startColor;
		doFlash = true;
		fadeTimer = 0;
		transform.position = originalPos;
		renderer.enabled = true;
    }
    
    public void ExplodeWithColor(Color _col) {
		if ( disabled )
			return;
		
		startColor = _col;
		endColor = _col;
		// The end colour matches the given colour but with zero alpha, so the flash only fades and
		// keeps its hue.
		endColor.a = 0;
		Explode();
	}
    
}
