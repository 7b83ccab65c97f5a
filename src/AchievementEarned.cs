/*
 * Shows a banner that springs in from startPos to dest, holds for pauseDuration, then eases back
 * out and destroys itself. iTween's oncomplete callbacks chain the steps: Start leads to Pause,
 * and the return tween leads to Finish.
 */
using UnityEngine;

[System.Serializable]
public class AchievementEarned : MonoBehaviour
{
	
	public Vector3 startPos;
	public Vector3 dest;
	public float time;
	
	public float pauseTimer;
	public float pauseDuration;
	public bool doPause;
	
	public AchievementEarned()
	{
		startPos = new Vector3(0, 36, -8.5F);
		dest = new Vector3(0, 24.84901F, -8.5F);
		time = 1;
		pauseDuration = 1;
	}
	
	public virtual void Start()
	{
		this.transform.position = startPos;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", dest, "time", time, "easetype", iTween.EaseType.spring, "oncomplete", "Pause"));
	}
	
	public virtual void Update()
	{
		if (doPause) {
			pauseTimer += Time.deltaTime;
			if (pauseTimer > pauseDuration) {
				iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", time, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "Finish"));
				// Cleared so the return tween starts only once, not again on every later frame.
				doPause = false;
			}
		}
	}
	
	public virtual void Finish()
	{
		Destroy(this.gameObject);
	}
	
	public virtual void Pause()
	{
		doPause = true;
	}
}
