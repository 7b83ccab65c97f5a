/*
 * Start subscribes three handlers to RateMeListener's static events and sets the remind delay,
 * OnDestroy removes them, and OnGUI draws a button that calls RateMe.askToRate; each handler only
 * logs its button.
 */
using System;
using UnityEngine;
 
/// <summary>
/// Usage example.
/// </summary>
public class RateMePluginExample : MonoBehaviour {

    private static string APP_ID = "com.example.mrfrog";

	void Start () {
        RateMeListener.OnRateClickedEvent += OnRateClicked;
        RateMeListener.OnRemindMeClickedEvent += OnRemindMeClicked;
        RateMeListener.OnCancelClickedEvent += OnCancelClicked;
        RateMe.setRemindMeDelay(new TimeSpan(0, 0, 0, 1));  // 1 second
	}

	/// <summary>
	/// Unsubscribing matters because a static event keeps this component referenced after it is
	/// destroyed.
	/// </summary>
	void OnDestroy () {
        RateMeListener.OnRateClickedEvent -= OnRateClicked;
        RateMeListener.OnRemindMeClickedEvent -= OnRemindMeClicked;
        RateMeListener.OnCancelClickedEvent -= OnCancelClicked;
	}
	
	void OnGUI() {
        // GUI.Button returns true only on the click's own event, so askToRate runs once per click.
        if(GUI.Button(new Rect(10, 10, 200, 200), "Ask the user to rate")) {
            string customAppUrl = null;
            RateMe.askToRate(APP_ID, "Rate this app!", "If you enjoy it, rate it!", "Rate", "Remind Me Later", customAppUrl);
        }
	}
 
    /// If you need to handle custom button click events, do it here
    private void OnRateClicked() {
        Debug.Log("RateMePluginExample - Rate button clicked");
    }
 
    private void OnRemindMeClicked() {
        Debug.Log("RateMePluginExample - RemindMe button clicked");
    }
 
    private void OnCancelClicked() {
        Debug.Log("RateMePluginExample - Cancel button clicked");
    }
}
