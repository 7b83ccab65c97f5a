/*
 * Shows a frozen frog, made of body and eyes sprites, for freezeDuration seconds. DoFrozen resets
 * the timer and shows both sprites at full alpha with a smoke burst. It also starts an eye-blink
 * coroutine. Update counts the time, fades both sprites over the final half second, then hides
 * them.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class FrogBlack : MonoBehaviour {

	public exSprite eyes;
	public exSprite body;
	public ParticleEmitter smoke;

	public float freezeTimer = 0;
	public float freezeDuration = 3;
	public bool doFrozen = false;

    public void Start () {
                smoke.emit = false;
		Hide();
			
    }
    
    public void Update () {

        if(doFrozen)
        {
	        freezeTimer += Time.deltaTime;

		// Show turns smoke on, and the next frozen Update turns it off again, so the emitter runs
		// for a single frame as a puff.
		if(smoke.emit==true)
		smoke.emit = false;
		
	        if(freezeTimer >= freezeDuration-0.5f )
		{
			// With freezeDuration 3 and freezeTimer 2.75, t=(2.75-2.5)*2=0.5, giving alpha 0.5. At
			// 3.0 alpha reaches 0.
			var newAlpha = Mathf.Lerp(1,0,(freezeTimer-(freezeDuration-0.5f))*2.0f);
			
			//apply alpha values:
			var tcol = body.color;
			tcol.a = newAlpha;
			body.color = tcol;
			tcol = eyes.color;
			tcol.a = newAlpha;
			eyes.color = tcol;			
		}
		
		if(freezeTimer > freezeDuration)
		{
		       Hide();
		       doFrozen = false;
		}
        }
        
    }
    
    public void Hide() {
	eyes.renderer.enabled = false;
	body.renderer.enabled = false;	
    }
    
    public void Show() {
	eyes.renderer.enabled = true;
	body.renderer.enabled = true;	
	
	//reset alpha to full:
	var tcol = eyes.color;
	tcol.a = 1.0f;
	eyes.color = tcol;
	tcol = body.color;
	tcol.a = 1.0f;
	body.color = tcol;
	
	//fire smoke
	smoke.emit = true;
    }
    
    public void DoFrozen() {
        doFrozen = true;
        Show();
        StartCoroutine(BlinkEyes());
        freezeTimer=0;
    }
    
    public IEnumerator BlinkEyes()
    {
	// Measured from DoFrozen, the eyes go off at 0.8s, on at 1.0s, off at 1.2s and back on at
	// 1.4s.
	yield return new WaitForSeconds(0.8f);
	eyes.renderer.enabled = false;
        yield return new WaitForSeconds(0.2f);
	eyes.renderer.enabled = true;
	yield return new WaitForSeconds(0.2f);
	eyes.renderer.enabled = false;
	yield return new WaitForSeconds(0.2f);
	eyes.renderer.enabled = true;    
    }
}
