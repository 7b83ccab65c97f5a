/*
 * Moves a flower onto the rank board for each completed objective. A flower is created under the
 * objective's panel if that slot is empty; AddFlowerToLevel then reparents it to the board and
 * tweens it to the slot given by currentFlowerCount. Once five flowers are placed, DoLevelUp
 * zeroes the count and tells the board to remove its flowers after three seconds. Meanwhile
 * pauseForLevelUp makes the next flower wait three seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ObjectivesMenuControl : MonoBehaviour
{
    public float objectivesBackgroundXOffSet = -0.120697f;
    public Vector3 flowerPosOffSet;
    public GameObject[] objectivesPanels;
    public GameObject flowerPrefab;
    public GameObject flower;

    public GameObject showFlowerEffectPrefab;
    
    public GameObject[] flowers;
    public Vector3[] flowerPositions;
    
    public int currentFlowerCount = 0;
    
    public GameObject nextRankBoard;

    
    public iTween.EaseType ease;
    
    public bool pauseForLevelUp = false;
    
    #region EVENTS
    public virtual void ObjectiveCompleted( int _obj )
    {
        if ( flowers[_obj] == null)
        {
            ShowFlower(_obj);
        }
        StartCoroutine( AddFlowerToLevel( _obj ));
    }
    #endregion

    public virtual void ShowFlower( int _flower )
    {
        flower = ( GameObject ) Instantiate( flowerPrefab , Vector3.zero , Quaternion.identity );
        flower.transform.parent = objectivesPanels[_flower].transform;
        flower.transform.localPosition = flowerPosOffSet;
        flowers[_flower] = flower;
    }
    
    /// <summary>
    /// Fills slots 0 to _num - 1 directly and leaves currentFlowerCount at _num; these flowers are
    /// not stored in flowers.
    /// </summary>
    public virtual void InitFlowersToLevel( int _num )
    {
        currentFlowerCount = 0;
        for ( int i = 0 ; i < _num ; i++ )
        {
            flower = ( GameObject ) Instantiate( flowerPrefab , Vector3.zero , Quaternion.identity );
            flower.transform.parent = nextRankBoard.transform;
            Vector3 destPos = flowerPositions[currentFlowerCount];
            flower.transform.localPosition = destPos;
            currentFlowerCount++;
        }
    }

    public virtual IEnumerator AddFlowerToLevel( int _objNum )
    {
        if ( pauseForLevelUp == true )
        {
            yield return new WaitForSeconds(3.0f);
            pauseForLevelUp = false;
        }

        // The destination is in the board's local space, which matches islocal in the tween.
        flowers[_objNum].transform.parent = nextRankBoard.transform;
        Vector3 destPos = flowerPositions[currentFlowerCount];
        
        
        iTween.MoveTo( flowers[_objNum] , iTween.Hash(
        
            "position",  destPos,
            "delay", 1.0f,
            "easetype" , ease,
            "islocal" , true,
            "oncomplete" , "ShowParticleEffect"
            ));
        flowers[_objNum].SendMessage("Emit");
        
        currentFlowerCount++;
        // flowerPositions needs at least five entries: the fifth flower uses slot 4 and then
        // starts the level-up.
        if ( currentFlowerCount == 5 )
        {
            pauseForLevelUp = true;
            StartCoroutine( DoLevelUp() );
        }
        // Clearing the slot makes the next completion of this objective create a new flower.
        flowers[_objNum] = null;
    }
    
    public virtual IEnumerator DoLevelUp()
    {
        currentFlowerCount = 0;
        yield return new WaitForSeconds(3.0f);
        nextRankBoard.SendMessage("RemoveFlowers");
    }

    public virtual void Reset()
    {
        currentFlowerCount = 0;
    }
}
