/*
 * Holds one path point as a position and a pause time, with getters and a reset. setPoint takes
 * the time as an object and unboxes it through the Boo runtime, so it must hold a numeric value.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class flypoint
{

	public Vector3 location;
	public float timeAtLocation;

	public flypoint()
	{
		location = new Vector3(0f, 0f, 0f);
	}

	public virtual void setPoint(Vector3 _position, object _timeAtLocation)
	{
		location = _position;
		timeAtLocation = RuntimeServices.UnboxSingle(_timeAtLocation);
	}

	public virtual Vector3 getPoint()
	{
		return location;
	}

	public virtual float getTimeAtLocation()
	{
		return timeAtLocation;
	}

	public virtual void clearPoint()
	{
		location = new Vector3(0f, 0f, 0f);
		timeAtLocation = 0;
	}

}
