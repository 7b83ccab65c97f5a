/*
 * Slides a tutorial board between hiddenPos and visiblePos with iTween. While shown, it switches
 * between the good-bug and bad-bug holders every flashDuration seconds. Show starts from the
 * good-bug holder and moves in after a one-second delay, and iTween then calls DoFlash to start
 * the switching. Hide stops the switching as the board slides out. HideTouch and ShowTouch are
 * coroutines that toggle the touch-to-play renderer after a delay and record the result in
 * touchVisible.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialBoard : MonoBehaviour {
	
	public GameObject goodBugHolder;
	public GameObject badBugHolder;
	
	public GameObject touchToPlay;
	
	public Vector3	visiblePos;	//at least in the menu
	public Vector3	hiddenPos;
	public float time = 0.2f;
	public iTween.EaseType easetype;
	
	public bool doFlash = false;
	public float flashTimer = 0.0f;
	public float flashDuration = 1.0f;
	
	public bool touchVisible = true;
	
	// Use this for initialization
	public void Start () {
		transform.position = hiddenPos;
		
		goodBugHolder.SetActiveRecursively(true);		
		badBugHolder.SetActiveRecursively(false);	
	}
	
	// Update is called once per frame
	public void Update () {
		
		if( doFlash )
		{
			flashTimer += Time.deltaTime;
			
			// The timer is set back to zero rather than reduced, so any time past flashDuration is
			// dropped.
			if( flashTimer > flashDuration )
			{
				flashTimer = 0;
				
				if( goodBugHolder.active == true )
				{
					goodBugHolder.SetActiveRecursively(false);
					badBugHolder.SetActiveRecursively(true);
				}
				else
				{
					goodBugHolder.SetActiveRecursively(true);		
					badBugHolder.SetActiveRecursively(false);	
				}
			}
		}
	}
	
	public IEnumerator HideTouch()
	{
		yield return new WaitForSeconds(1.0f);
		
		touchToPlay.renderer.enabled = false;
		touchVisible = false;
	}
	
	public IEnumerator ShowTouch()
	{
		yield return new WaitForSeconds(0.2f);
		
		touchToPlay.renderer.enabled = true;
		touchVisible = true;
	}
	
	public void Show()
	{
		goodBugHolder.SetActiveRecursively(true);		
		badBugHolder.SetActiveRecursively(false);	
		
		iTween.MoveTo( gameObject, iTween.Hash( "position", visiblePos, "delay", 1.0f, "time", time, "easetype", easetype, "oncomplete", "DoFlash" ) );
	}
	
	public void Hide()
	{
		iTween.MoveTo( gameObject, iTween.Hash( "position", hiddenPos, "time", time, "easetype", easetype ) );
		doFlash = false;
	}
	
	public void DoFlash()
	{
		doFlash = true;
		flashTimer = 0;
	}
}
