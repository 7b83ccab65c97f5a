/*
 * Animates a row of dots as a progress indicator: every progressUpdate calls to UpdateProgress
 * light the next dot, and one step after all are lit they are all turned off and the cycle
 * restarts.
 */
using UnityEngine;

[System.Serializable]
public class LoadingDots : MonoBehaviour
{
	public GameObject[] dots;
	public int currentDot;
	public float progressCounter;
	public float progressUpdate = 10;
	
	public void Start ()
	{
		ResetDots();
	}
	
	public void UpdateProgress ()
	{
		progressCounter++;
		if(progressCounter >= progressUpdate)
		{
			progressCounter = 0;
			// With three dots and progressUpdate at 10, calls 10, 20 and 30 light dots 0 to 2, and
			// call 40 clears them.
			if(currentDot == dots.Length)
			{
				currentDot = 0;
				ResetDots();
			}
			else if(currentDot < dots.Length)
			{
				dots[currentDot].active = true;
				currentDot++;
			}
		}
	}
	
	public void ResetDots ()
	{
		foreach(GameObject dot in dots)
			dot.active = false;
	}
}
