/*
 * Holds its iTween animations paused at startLocation and lets them run only while the renderer is
 * visible to a camera.
 */
using UnityEngine;

[System.Serializable]
public class Finger : MonoBehaviour
{
	public bool paused;
	public Vector3 startLocation;
	
	public virtual void Start()
	{
		iTween.Pause(this.gameObject);
		this.transform.position = startLocation;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnBecameInvisible()
	{
		iTween.Pause(this.gameObject);
	}
	
	public virtual void OnBecameVisible()
	{
		iTween.Resume(this.gameObject);
	}
}
