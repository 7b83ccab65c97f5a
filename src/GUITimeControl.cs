/*
 * Counts a level's time down each frame and shows it as mm:ss on a sprite-font display. ResetTimer
 * loads the base duration plus any purchased seconds and hides the display, StartTimer shows it
 * and lets Update subtract frame time, and AddTime extends the clock with a punch-scale effect.
 * Inside the last ten seconds a looping clock tick is started through the AudioManager found in
 * Start, and it is destroyed once the time leaves that window.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GUITimeControl : MonoBehaviour
{
    public bool IsActive;

    public Font fontSmall;

    public Font fontBig;

    public bool timerRunning;

    public float levelDuration;

    public float levelTimer;

    public float additionallevelDuration;

    public exSpriteFont display;

    public bool doAddTimeEffect;

    public float punchTime;

    public float punchAmount;

    public bool debug;

    public bool doPunch;

    public AudioManager am;

    public AudioSource clockTick;

    public GUITimeControl()
    {
        levelDuration = 90f;
        punchTime = 1f;
        punchAmount = 2f;
    }

    public virtual void Start()
    {
        AudioManager val = GameObject.Find("__AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
        am = val;
        display.gameObject.SetActive(false);
        if (Application.platform == RuntimePlatform.IPhonePlayer) debug = false;
    }

    public virtual void ResetTimer()
    {
        // Purchased seconds apply once: they are folded into this run and then cleared, so a later
        // reset uses only levelDuration.
        levelTimer = levelDuration + additionallevelDuration;
        additionallevelDuration = 0;
        display.gameObject.SetActive(false);
    }

    public virtual void StartTimer()
    {
        timerRunning = true;
        display.gameObject.SetActive(true);
    }

    public virtual void StopTimer()
    {
        timerRunning = false;
    }

    public virtual void AddTime(float _time)
    {
        levelTimer = levelTimer + _time;
        setTime(levelTimer);
        doAddTimeEffect = true;
        iTween.PunchScale(display.gameObject, iTween.Hash("amount", new Vector3(punchAmount, punchAmount, punchAmount), "time", punchTime, "easetype", iTween.EaseType.spring));
    }

    public virtual void SubtractTime(float _time)
    {
        levelTimer = levelTimer - _time;
    }

    public virtual void Update()
    {
        if (timerRunning)
        {
            // When the game runs faster than normal, deltaTime is divided by timeScale, so at
            // timeScale 2 a 0.02 s frame removes 0.01 s.
            if (Time.timeScale <= 1) levelTimer = levelTimer - Time.deltaTime; else levelTimer = levelTimer - Time.deltaTime * (1 / Time.timeScale);
            setTime(levelTimer);
            if (debug && levelTimer > 3) levelTimer = 3;
            // The null check keeps a single tick loop, started when the timer first enters the
            // range above zero and up to ten seconds.
            if (levelTimer <= 10 && levelTimer > 0 && clockTick == null) clockTick = am.PlayFXLoop(AudioFX.ClockTick, 1f, 5f);
            if ((levelTimer > 10 || levelTimer <= 0) && clockTick != null) UnityEngine.Object.Destroy(clockTick.gameObject);
        }
    }

    public virtual bool isTimeUp()
    {
        return (levelTimer <= 0);
    }

    public virtual void setActive(object _active)
    {
        display.gameObject.SetActive(RuntimeServices.UnboxBoolean(_active));
    }

    public virtual void setTime(float _time)
    {
        if (_time < 0) _time = 0;
        display.text = getFormattedTime((int)_time);
    }

    public virtual void AddPurchasedTime()
    {
        additionallevelDuration = additionallevelDuration + 5f;
    }

    public virtual void ResetPurchasedTime()
    {
        additionallevelDuration = 0;
    }

    public virtual string getFormattedTime(int _timePlayedInSeconds)
    {
        string strMins;
        string strSecs;
        int mins = _timePlayedInSeconds / 60 % 60;
        // With 125 seconds, mins is 2 and secs is 5, shown as 02:05; minutes wrap at 60, so 3600
        // shows 00:00.
        int secs = _timePlayedInSeconds % 60 % 60;
        if (mins < 10) strMins = (("0" + mins) + ":"); else strMins = ((string.Empty + mins) + ":");
        if (secs < 10) strSecs = ("0" + secs); else strSecs = (string.Empty + secs);
        return strMins + strSecs;
    }
}
