/*
 * Fades an exSprite overlay in and out. Start makes it fully transparent. ShowFreeze enables the
 * renderer and raises alpha each frame until it reaches 1. HideFreeze lowers alpha to 0 and then
 * disables the renderer. Each call cancels a fade already running in the other direction.
 */
using UnityEngine;

[System.Serializable]
public class FreezeImage : MonoBehaviour {

	public float fadeInTime = 0.5f;
	public float fadeOutTime = 0.5f;

	public bool doShow = false;
	public bool doHide = false;
	public exSprite sprite;

    public void Start () {
		
		//get refs:
		sprite = GetComponent(typeof(exSprite)) as exSprite;
		
		//hide:
		Color tempColor = sprite.color;
		tempColor.a = 0;
		sprite.color = tempColor;
    }
    
    public void Update () {
 
 		if(doShow==true)
 		{
 			// Alpha rises at 1/fadeInTime per second: with 0.5 that is 2 per second, reaching full
 			// in half a second. Any overshoot past 1 is clamped below.
 			float shownAlpha = sprite.color.a+ Time.deltaTime*1/fadeInTime;
 			Color showColor = sprite.color;
 			showColor.a = shownAlpha;
 			sprite.color = showColor;
 			
			if(sprite.color.a >=1)
			{
				showColor = sprite.color;
				showColor.a = 1f;
				sprite.color = showColor;
				doShow=false;
			}
		}
		 
		if(doHide==true)
 		{
 			float hiddenAlpha = sprite.color.a- Time.deltaTime*1/fadeOutTime;
 			Color hideColor = sprite.color;
 			hideColor.a = hiddenAlpha;
 			sprite.color = hideColor;
 			
			if(sprite.color.a<=0)
			{
				hideColor = sprite.color;
				hideColor.a = 0;
				sprite.color = hideColor;
				doHide=false;
				// The renderer goes off only when the fade-out finishes, which is why ShowFreeze
				// has to turn it back on.
				renderer.enabled=false;
			}
		}
		 
    }
    
    public void ShowFreeze () {
    	doShow=true;
    	doHide=false;
    	renderer.enabled=true;
    }
    
    public void HideFreeze () {
    	doHide=true;
    	doShow=false;
    }
    
}
