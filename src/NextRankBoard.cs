/*
 * Tracks a saved multiplier level and shows the matching multiplier prefab as a child. Start
 * restores the level from PlayerPrefs. RemoveFlowers raises the level, plays an effect, removes
 * child Flower objects and swaps the multiplier; Reset returns to level 1 and saves at once. Other
 * changes are written only on pause or quit, and only while saveRequired is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NextRankBoard : MonoBehaviour
{
	public GameObject levelUpEffect;
	public float yOffset = 1;
	public int level = 1;
	public GameObject[] multipliers;
	public Vector3 multiplierInitPos;
	public Vector3 multiplierPos;
	public GameObject currentMultiplier;
	public bool saveRequired;
	
	public void Start ()
	{
		LoadLevel();
		StartCoroutine(UpdateMultiplier());
	}
	
	public void OnApplicationPause() 
    {
        SaveLevel();
    }
 
    public void OnApplicationQuit() 
    {
        SaveLevel();
    }
 
    public void SaveLevel()
    {
		if(saveRequired)
		{
      		PlayerPrefs.SetInt("next_rank_board_multiplier_level",level);
			saveRequired = false;
		}
    }
	
    public void LoadLevel()
    {
		level = PlayerPrefs.GetInt("next_rank_board_multiplier_level", 1);
    }
	
	public void RemoveFlowers ()
	{
		// The level is not raised past multipliers.Length - 1 here, so it stops at the
		// second-to-last index.
		if(level >= multipliers.Length - 1)
			return;
		
		saveRequired = true;
		level++;
		Vector3 tempPos = transform.position;
		tempPos.y += yOffset;
		tempPos.z -= 2;
		Instantiate(levelUpEffect, tempPos, Quaternion.identity);

		DestroyFlowers();
		StartCoroutine(UpdateMultiplier());
	}
	
	public void DestroyFlowers ()
	{
		Component[] flowers = GetComponentsInChildren(typeof(Flower));
		foreach(Component flower in flowers)
			Destroy(flower.gameObject);
	}
	
	public IEnumerator UpdateMultiplier () 
	{
		if(level >= multipliers.Length - 1)
			level = 10;
		if(currentMultiplier != null)
		{
			Vector3 temp = transform.position + multiplierPos;
			temp.z = temp.z - 2;
			temp.x = temp.x + 4;
			Instantiate(levelUpEffect, temp, Quaternion.identity);
			Destroy(currentMultiplier);
		}
		// The old multiplier is destroyed and an effect played first; the new one appears a second
		// later and slides from multiplierInitPos to multiplierPos in local space.
		yield return new WaitForSeconds(1f);
			
		currentMultiplier = (GameObject)Instantiate(multipliers[level], multiplierInitPos, Quaternion.identity);
		currentMultiplier.transform.parent = transform;
		currentMultiplier.transform.localPosition = multiplierInitPos;
		iTween.MoveTo(currentMultiplier, iTween.Hash("position", multiplierPos, "islocal",true));
	}
	
	public void Reset () 
	{
		level = 1;
		saveRequired = true;
		SaveLevel();
		StartCoroutine(UpdateMultiplier());
	}
}
