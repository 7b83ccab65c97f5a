/*
 * Fades this object's exSprite by lerping its alpha over time, then disables the object. Flash
 * runs a white fade over fadeDuration, and SpiderFlash runs a spiderColor fade over
 * spiderFadeDuration. Both fades share fadeTimer. With debug set, a finished fade restarts as a
 * white flash instead of disabling the object.
 */
using UnityEngine;

[System.Serializable]
public class WhiteFlash : MonoBehaviour {
	
	
	public bool debug = false;
	
	public bool doFlash = false;
	
	private float fadeTimer = 0;
	public float fadeDuration = 1.0f;
	public float startAlpha = 1.0f;
	public float endAlpha = 0;
	
	private exSprite sprite;
	
	
	public bool doSpiderFlash = false;
	public float spiderFadeDuration = 1.0f;
	public Color spiderColor;
	public float spiderStartAlpha = 0.3f;
	public float spiderEndAlpha = 0.0f;
	
	// Use this for initialization
	public void Start () {
		sprite = (exSprite) GetComponent(typeof(exSprite));
		
		if( debug )
			Flash();
		else
	        gameObject.active = false;	//disable game object
		
	}
	
	// Update is called once per frame
	public void Update () {
			
		if( doFlash)
		{
			fadeTimer += Time.deltaTime;
			
			// Lerp clamps its fraction at 1, so with startAlpha 1, endAlpha 0 and fadeDuration 1,
			// alpha is 0.5 after 0.5 s and 0 from 1 s on.
			float newAlpha = Mathf.Lerp( startAlpha, endAlpha, fadeTimer/fadeDuration);
			
			Color col = sprite.color;
			col.a = newAlpha;
			sprite.color = col;
			
			// The fade ends only once alpha reaches zero, so an endAlpha above zero leaves it held
			// at that alpha with doFlash still set.
			if( sprite.color.a <= 0.0f )
			{
				if( debug )
					Flash();
				else
				{
					doFlash = false;
					gameObject.active = false;
				}
			}
		}
		
		if(doSpiderFlash)
		{
			fadeTimer += Time.deltaTime;
			
			float newAlpha = Mathf.Lerp( spiderStartAlpha, spiderEndAlpha, fadeTimer/spiderFadeDuration);
			
			Color col = sprite.color;
			col.a = newAlpha;
			sprite.color = col;
			
			if( sprite.color.a <= 0.0f )
			{
				if( debug )
					Flash();
				else
				{
					doSpiderFlash = false;
					gameObject.active = false;
				}
			}
		}
	}
	
	
	
	//public functions
	public void Flash()
	{
		doFlash = true;
		fadeTimer = 0;
		
		sprite.color = new Color(1.0f, 1.0f, 1.0f);
		Color col = sprite.color;
		col.a = startAlpha;
		sprite.color = col;
	}
	
	public void SpiderFlash()
	{
		doSpiderFlash = true;
		
		sprite.color = spiderColor;
		Color col = sprite.color;
		col.a = spiderStartAlpha;
		sprite.color = col;		
		
		fadeTimer = 0;
	}
}
