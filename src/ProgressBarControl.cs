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
		var w = progressBarWidth * ratio;
		var r = base.guiTexture.pixelInset;
		r.width = w;
		base.guiTexture.pixelInset = r;
		// Shift the bar colour from red towards green as progress grows.
		var co = 1f - (1f * ratio);
		var c = base.guiTexture.color;
		c.r = co;
		base.guiTexture.color = c;
		co = 1f * ratio;
		c = base.guiTexture.color;
		c.g = co;
		base.guiTexture.color = c;
	}

	public virtual void Main()
	{
	}
}
