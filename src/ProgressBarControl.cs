using System;
using UnityEngine;

[Serializable]
public class ProgressBarControl : MonoBehaviour
{
	public FrogControl fc;

	public GameControl gc;

	public float progressBarWidth;

	public ProgressBarControl()
	{
		progressBarWidth = 100f;
	}

	public virtual void Start()
	{
		fc = GameObject.Find("FrogOne").GetComponent(typeof(FrogControl)) as FrogControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
	}

	public virtual void Update()
	{
		// Ratio of the current score to the points required for the next bonus level.
		var ratio = (float)fc.GetScore() / gc.PointsForNextBonusLevel();
		// Width of the bar for the current progress.
		var r = guiTexture.pixelInset;
		r.width = progressBarWidth * ratio;
		guiTexture.pixelInset = r;
		// Shift the bar colour from red towards green as progress grows.
		var c = guiTexture.color;
		c.r = 1f - ratio;
		guiTexture.color = c;
		c = guiTexture.color;
		c.g = ratio;
		guiTexture.color = c;
	}
}
