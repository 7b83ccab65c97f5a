/*
 * Shows the lowest, current and highest frame rate in the attached GUIText, refreshed every
 * updateInterval seconds. Lowest and highest are tracked only after a 7-second wait, so frames
 * before then never set them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour
{
	public float updateInterval;
	float accum;
	int frames;
	float timeleft;
	float framerate;
	float lowest;
	float highest;
	bool canUpdateLowest;
	
	public FramesPerSecond()
	{
		updateInterval = 0.5F;
		framerate = 30;
		lowest = 100;
	}

	public virtual void Start()
	{
		if (!this.guiText) {
			MonoBehaviour.print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
		StartCoroutine(WaitBeforeCanUpdate());
	}
	
	public virtual IEnumerator WaitBeforeCanUpdate()
	{
		yield return new WaitForSeconds(7);
		canUpdateLowest = true;
	}
	
	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate: 15 frames at 1/30 s over 0.5 s sum to 450, and
		// 450/15 gives 30.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (timeleft > 0) {
			return;
		}
		framerate = accum / frames;
		if (canUpdateLowest) {
			if (framerate < lowest) {
				lowest = framerate;
			}
			if (framerate > highest) {
				highest = framerate;
			}
		}
		guiText.text = "" + lowest.ToString("f2") + "  " + framerate.ToString("f2") + "  " + highest.ToString("f2");
		timeleft = updateInterval;
		accum = 0;
		frames = 0;
	}
	
	public virtual float GetFrameRate()
	{
		return framerate;
	}
}
