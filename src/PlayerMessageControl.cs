/*
 * Shows a timed, coloured on-screen text message through the object's GUIText. Start picks a font
 * by screen resolution, applies the colour and hides the text; displayMessage places and shows a
 * message and arms the timer; Update counts that timer, optionally fades the alpha, and hides the
 * text once the duration is passed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PlayerMessageControl : MonoBehaviour
{
	public float DisplayTimer;

	public float DisplayDuration;

	public bool CanDisplayMessage;

	public Font fontSmall;

	public Font fontBig;

	public float colRed;

	public float colGreen;

	public float colBlue;

	public float colAlpha;

	public bool bFade;

	public Vector3 displayPos;

	public PlayerMessageControl()
	{
		colGreen = 0.2f;
		colBlue = 1f;
		colAlpha = 0.8f;
		displayPos = Vector3.zero;
	}

	public virtual void Start()
	{
		if (Screen.currentResolution.width > 480)
			guiText.font = fontBig;
		else
			guiText.font = fontSmall;
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
		guiText.enabled = false;
	}

	public virtual void Update()
	{
		if (CanDisplayMessage == true)
		{
			DisplayTimer += Time.deltaTime;
			if (bFade)
				guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha - colAlpha * (DisplayTimer * (1 / DisplayDuration)));
			if (!(DisplayTimer <= DisplayDuration))
			{
				DisplayTimer = 0;
				guiText.enabled = false;
				CanDisplayMessage = false;
			}
		}
	}

	public virtual void displayMessage(object _message, object _duration, bool _fade, float _xPos, float _yPos)
	{
		displayPos.x = _xPos;
		displayPos.y = _yPos;
		displayPos.z = 0;
		if (Screen.width <= 480)
		{
			// Positions are given for a 960x640 layout and halved on small screens, so x 480
			// becomes 240.
			displayPos.x = displayPos.x / 960 * 480;
			displayPos.y = displayPos.y / 640 * 320;
		}
		Vector3 position = transform.position;
		position.x = displayPos.x / Screen.width;
		transform.position = position;
		position = transform.position;
		// Y is flipped because the input is measured from the top edge.
		position.y = 1 - displayPos.y / Screen.height;
		transform.position = position;
		bFade = _fade;
		guiText.enabled = true;
		guiText.text = ((_message is string) ? ((string)_message) : ((string)RuntimeServices.Coerce(_message, typeof(string))));
		DisplayDuration = RuntimeServices.UnboxSingle(_duration);
		CanDisplayMessage = true;
		// Restores full alpha, which a previous fade may have lowered.
		guiText.material.color = new Color(colRed, colGreen, colBlue, colAlpha);
		DisplayTimer = 0;
	}
}
