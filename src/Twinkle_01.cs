/*
 * Shows a sparkle at a random point from twinklePositions on a timer, only while it is active and
 * GameControl reports "mainmenu". When the timer runs out, DoTwinkle sets doTwinkle and
 * processing, and the next Update runs Twinkle. Twinkle grows the sparkle, then iTween calls
 * Shrink and then Done, which clears processing, so no new twinkle can start before the last one
 * ends.
 */
using UnityEngine;

[System.Serializable]
public class Twinkle_01 : MonoBehaviour {
	
	public Vector3[] twinklePositions;
	
	public bool	doTwinkle = false;	//test
	
	public GameObject myChild;
	
	public float shrinkTime = 1.0f;
	public iTween.EaseType easetype;
	public float scaleTo = 2.0f;
	
	
	//timer
	public float timer = 0.0f;
	public float timerDuration = 0.0f;
	public float minDuration = 1.0f;
	public float maxDuration = 2.0f;
	public bool processing = false;
	public bool pause = false;
	
	public GameControl gc;
	
	public bool isActive = false;
	
	
	// Use this for initialization
	public void Start () {
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		
		transform.localScale = new Vector3(0,0, 0);
		
		timer = 0;
		// The first delay is 1–5 s whatever minDuration and maxDuration are; they apply only from
		// ResetTimer on.
		timerDuration = Random.Range(1.0f, 5.0f);
		
	}
	
	public void ResetTimer()
	{
		timer = 0;
		timerDuration = Random.Range(minDuration, maxDuration);
	}
	
	// Update is called once per frame
	public void Update () {
		
		if( isActive )
		{
			// Leaving the main menu hides the sparkle and clears isActive, so SetActive(true) is
			// needed before it twinkles again.
			if( gc.getState() != "mainmenu" )	// stop twinkles during in-game
			{
				iTween.Stop(gameObject);	// stop any tween
				
				transform.localScale = Vector3.zero;
				processing = false;
				
				timerDuration += 3.0f;	// don't want it to happen soon after entering menu if no menu tween occurred...
				
				isActive = false;
			}
			
			if( doTwinkle )
			{
				Twinkle();
				doTwinkle = false;
			}
			
			//countdown
			timer += Time.deltaTime;
			if( timer > timerDuration )
			{
				timer = 0;
				ResetTimer();
				
				DoTwinkle();
			}
		}
		
	}
	
	public void SetActive(bool _active)
	{
		isActive = _active;
	}
	
	public void Twinkle()
	{
		// With no positions set, nothing is shown and processing stays true, so no later twinkle
		// starts.
		if( twinklePositions.Length > 0 )
		{
			transform.position = twinklePositions[ Random.Range(0, twinklePositions.Length) ];
			
			// iTween's RotateBy counts in full turns, so the child spins once every 3 s, looping.
			iTween.RotateBy( myChild, iTween.Hash( "z", 1.0f, "time", 3.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop ) );
			
			iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3(scaleTo, scaleTo, scaleTo), "time", shrinkTime, "easetype", easetype, "oncomplete", "Shrink" ) );
		}
	}
	
	//itween callback
	public void Shrink()
	{
		iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3(0,0,0), "time", shrinkTime, "easetype", easetype, "oncomplete", "Done" ) );
		
	}
	
	public void Done()
	{
		processing = false;
	}
	
	public void DoTwinkle()
	{
		if( isActive && !processing && !pause && gc.getState() == "mainmenu")
		{
			doTwinkle = true;
			processing = true;
		}
	}
	
}
