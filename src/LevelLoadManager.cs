/*
 * Loads the _Game scene asynchronously after a short delay, stepping the loading dots once per
 * frame while the load runs and destroying itself when it finishes. With test set, it only steps
 * the dots every loadDelayDuration seconds and never loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelLoadManager : MonoBehaviour
{
	public bool isLoading;
	public float loadProgress;
	public int loadCounter;
	public string levelToLoad;
	public float loadDelayDuration = 0.5f;
	public float loadDelayTimer;
	public LoadingDots loadingDots;
	public bool test;
	
	public void Awake ()
	{
		// Keeps this object alive across the scene switch so that the loading coroutine can run to
		// completion.
		DontDestroyOnLoad(gameObject);
	}
	
	public void Start ()
	{
		levelToLoad = "_Game";

		if(test)
			loadDelayDuration = 0.1f;
	}
	
	public void Update ()
	{
		if(test)
		{
			loadDelayTimer += Time.deltaTime;
			if(loadDelayTimer > loadDelayDuration)
			{
				TestUpdate();
				loadDelayTimer = 0;
			}
		}
		
		if(test)
			return;
			
		loadDelayTimer += Time.deltaTime;
		if(loadDelayTimer > loadDelayDuration)
		{
			if(isLoading == false)
			{
				StartCoroutine(LoadLevel(levelToLoad));
				// isLoading prevents the load from starting again on later frames once the delay
				// has passed.
				isLoading = true;
			}
		}
	}
	
	public IEnumerator LoadLevel (string _level)
	{
		AsyncOperation ao = Application.LoadLevelAsync(_level);
	    
		while (!ao.isDone)
		{
			loadProgress = ao.progress;
			loadingDots.UpdateProgress();
			yield return null;
		}
	    
		AfterLevelLoaded();
	}
	
	public void AfterLevelLoaded () 
	{
		Destroy (gameObject);
	}
	
	public void TestUpdate ()
	{
		loadingDots.UpdateProgress();
	}
}
