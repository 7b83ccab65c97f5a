/*
 * Text that springs from zero to finalScale when it appears, then fades all three exSpriteFont
 * colours and destroys itself. Awake zeroes the scale before Start launches the tween, whose
 * completion calls Finish to begin the fade.
 */
using UnityEngine;

[System.Serializable]
public class HappyEndingAnnounce : MonoBehaviour
{
	public float time = 1;
	public float finalScale = 2;
	public bool doFadeOut;
	
	public void Awake ()
	{
		transform.localScale = Vector3.zero;
	}
	
	public void Start ()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(finalScale, finalScale, finalScale),"time",time,"easetype", iTween.EaseType.spring, "oncomplete", "Finish"));
	}
	
	public void Update ()
	{
		if(doFadeOut == true)
		{
			Color tempColor = (GetComponent(typeof(exSpriteFont)) as exSpriteFont).topColor;
			// Alpha drops by the elapsed seconds each frame, so a fully opaque colour fades out in
			// about one second.
			tempColor.a -= Time.deltaTime;
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).topColor = tempColor;
			tempColor = (GetComponent(typeof(exSpriteFont)) as exSpriteFont).botColor;
			tempColor.a -= Time.deltaTime;
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).botColor = tempColor;
			tempColor = (GetComponent(typeof(exSpriteFont)) as exSpriteFont).outlineColor;
			tempColor.a -= Time.deltaTime;
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).outlineColor = tempColor;
		}
		// This check runs every frame, not only while fading: once the top colour's alpha is no
		// longer above zero, the object is destroyed.
		if(!((GetComponent(typeof(exSpriteFont)) as exSpriteFont).topColor.a > 0))
			Destroy(gameObject);
	}
	
	public void Finish()
	{
		doFadeOut = true;
	}
}
