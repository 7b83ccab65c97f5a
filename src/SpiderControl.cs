using UnityEngine;

[System.Serializable]
public class SpiderControl: MonoBehaviour
{		
	// Referenced gameObjects that we are going to use for certain events
	public TongueControl tc;
	public GameControl gc;
	
	public GameObject death;
	
	// Captured by the tongue?
	public bool captured = false;
	
	// Change texture
	public Texture2D dead;
	
	public float hitDistance = 5.0f;
		
	/// <summary>
	/// Every spider is renamed on Awake, so any name lookup sees "ComboBonusBug", not the prefab's
	/// name.
	/// </summary>
	public virtual void Awake(){name = "ComboBonusBug";}
		
	// Called on startup
	public virtual void Start()
	{
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
	}
	
	// Called every frame
	public virtual void Update ()
	{
		// First check if this bug was just hit by the tongue, if yes
		// change the texture to the dead texture
		if(!captured && tc.AmIHitByTongue(this.gameObject, hitDistance) == true)
		{
			// Freeze!
			gc.DoFreezeEffect();
			
			captured = true;
			iTween.Stop(this.gameObject);
			// Needs a Renderer whose material has a _MainTex slot; the dead texture replaces it in
			// place.
			renderer.material.SetTexture ("_MainTex", dead);
		}		
	}
	
	// Called when a spider is killed
	public virtual void Finished()
	{
		// Floats the body 20 units up, then Finished2 destroys it when the tween completes.
		iTween.MoveBy(this.gameObject, iTween.Hash("y", 20, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "Finished2"));
	}
	
	// Called when a spider is killed
	public virtual void Finished2()
	{
		Destroy(this.gameObject);
	}
}
