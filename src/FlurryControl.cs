/*
 * Both methods have empty bodies, so LogEvent calls have no effect.
 */
using UnityEngine;

[System.Serializable]
public class FlurryControl : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public static void LogEvent(string _name, bool _timed)
	{
	}
}
