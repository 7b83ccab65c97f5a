/*
 * Drives a child particle emitter. Start silences it, Emit switches it on after emitterDelay
 * seconds, and ShowParticleEffect spawns showFlowerEffectPrefab next to the flower and silences
 * the emitter again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Flower : MonoBehaviour
{
	public GameObject showFlowerEffectPrefab;
	public float emitterDelay;
	
	public Flower()
	{
		emitterDelay = 1;
	}
	
	public virtual void Start()
	{
		((ParticleEmitter)this.GetComponentInChildren(typeof(ParticleEmitter))).emit = false;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void ShowParticleEffect()
	{
		Vector3 pos = this.transform.position;
		// The effect is spawned 0.25 further along z than the flower.
		pos.z = pos.z + 0.25F;
		Instantiate(showFlowerEffectPrefab, pos, Quaternion.identity);
		StopEmit();
	}
	
	/// <summary>
	/// Calling Emit directly does nothing, because it runs only when passed to StartCoroutine,
	/// which then waits before enabling the emitter.
	/// </summary>
	public virtual IEnumerator Emit()
	{
		yield return new WaitForSeconds(emitterDelay);
		((ParticleEmitter)this.GetComponentInChildren(typeof(ParticleEmitter))).emit = true;
	}
	
	public virtual void StopEmit()
	{
		((ParticleEmitter)this.GetComponentInChildren(typeof(ParticleEmitter))).emit = false;
	}
}
