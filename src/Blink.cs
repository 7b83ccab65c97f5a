/*
 * Toggles the renderer in a loop, showing it for onDuration seconds and hiding it for offDuration
 * seconds, starting from isOn.
 */
using UnityEngine;

[System.Serializable]
public class Blink : MonoBehaviour
{
	public float onDuration;
	public float offDuration;
	public float timer;
	public bool isOn;
	
	public Blink()
	{
		onDuration = 0.5F;
		offDuration = 0.5F;
		isOn = true;
	}
	
	public virtual void Start()
	{
		if (isOn == true) {
			this.renderer.enabled = true;
		} else {
			this.renderer.enabled = false;
		}
	}
	
	public virtual void Update()
	{
		timer += Time.deltaTime;
		if (isOn == true) {
			if (timer > onDuration) {
				// The timer resets to zero instead of subtracting, so the overshoot of each phase
				// is dropped.
				timer = 0;
				isOn = false;
				this.renderer.enabled = false;
			}
		} else {
			if (timer > offDuration) {
				timer = 0;
				isOn = true;
				this.renderer.enabled = true;
			}
		}
	}
}
