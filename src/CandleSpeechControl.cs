/*
 * At random intervals between minTime and maxTime, picks one candle speech object at random,
 * toggles it and hides all the others, so at most one is shown at a time.
 */
using System;
using UnityEngine;

[Serializable]
public class CandleSpeechControl : MonoBehaviour
{
    public GameObject[] candleSpeech;
    public float timeToNextSpeech;
    public float minTime = 3;
    public float maxTime = 12;
    public int activeSpeech;
    
    public GameControl gc;
    
    public virtual void Start()
    {
        gc = (GameControl)GameObject.Find("GameControl").GetComponent(typeof(GameControl));
        CalcTimeToNextSpeech();
    }
    
    public virtual void Update()
    {
        timeToNextSpeech -= Time.deltaTime;
        if ( timeToNextSpeech <= 0 )
        {
            int rand = UnityEngine.Random.Range( 0 , candleSpeech.Length );
            for ( int i = 0 ; i < candleSpeech.Length ; ++i )
            {
                if ( i == rand )
                {
                    // If the chosen object is already showing, this pass hides it and leaves none
                    // visible.
                    candleSpeech[i].active = !candleSpeech[i].active; 
                }
                else
                {
                    candleSpeech[i].active = false; 
                }
            }
            CalcTimeToNextSpeech();
        }
    }
    
    public virtual void CalcTimeToNextSpeech()
    {
        timeToNextSpeech = UnityEngine.Random.Range( minTime , maxTime );
    }
}
