/*
 * Tracks one fly's progress along a path: its type and launch delay, the spawned GameObject, the
 * current segment index and the 0-to-1 timer across that segment. Formation advances these fields.
 * SetStarted sends the spawned object InitTrail and SetActive true, without failing if it has no
 * handlers for them.
 */
using UnityEngine;
using System;


[System.Serializable]
public class pathFly
{

	public GameObject fly;
	public string flyType;
	public float startDelay;
	public float startDelayTimer;
	public bool hasStarted;
	public int currentPosition;
	public float currentPositionTimer;
	public float currentPositionDuration;
	public float currentPositionSpeed;
	public bool isFinished;
	public float pauseTimer;

	public pathFly()
	{
		// The default duration of 1 matches the full Lerp fraction, and the default speed of 1 is
		// overwritten at spawn.
		currentPositionDuration = 1f;
		currentPositionSpeed = 1f;
	}

	public virtual void SetFly(string _flyType, float _startDelay)
	{
		flyType = _flyType;
		startDelay = _startDelay;
	}

	public virtual float GetStartDelay()
	{
		return startDelay;
	}

	public virtual void SetStartDelay(float _delay)
	{
		startDelay = _delay;
	}

	public virtual void SetStarted(bool _started)
	{
		hasStarted = _started;
		if (hasStarted && fly != null)
		{
			fly.SendMessage("InitTrail", SendMessageOptions.DontRequireReceiver);
			fly.SendMessage("SetActive", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual bool isStarted()
	{
		return hasStarted;
	}

}
