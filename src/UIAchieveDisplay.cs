/*
 * Holds the text fields and the two icons of one achievement row, which ObjectivesManager fills
 * through these setters. Each setter writes straight to its assigned font. SetComplete always
 * enables exactly one of the complete and incomplete icons and disables the other.
 */
using UnityEngine;

public class UIAchieveDisplay : MonoBehaviour {

    public exSpriteFont Name;
    public exSpriteFont Description;
    public exSpriteFont Points;
    public exSpriteFont Progress;
    public GameObject IconComplete;
    public GameObject IconInComplete;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetDescription(string _text) {
        Description.text = _text;
    }

    public void SetName(string _text) {
        Name.text = _text;
    }

    public void SetPoints(string _text) {
        Points.text = _text;
    }

    public void SetProgress(string _text) {
        Progress.text = _text;
    }

    public void SetComplete(bool _complete) {
        if (_complete) {
            IconComplete.active = true;
            IconInComplete.active = false;

        }
        else {
            IconComplete.active = false;
            IconInComplete.active = true;
        }
    }
}
