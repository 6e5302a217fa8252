/*
 * Keeps a group of option buttons mutually exclusive through one PlayerPrefs entry named after the
 * button type. Activating a button stores its valueWhenActive there, and every other button on the
 * same key then sees a mismatch in Update and shows its turnOffState objects. OnEnable rebuilds
 * the look from the stored value.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneOfButtonsGroup : MonoBehaviour {
    private enum buttonState { on, off }
    private enum buttonType { Steering }
	private int NOT_IN_PREFS = -1;

    [SerializeField]
    private buttonType type;

    [SerializeField]
    private int valueWhenActive;

    [SerializeField]
    private buttonState defaultState;

    public List<GameObject> normalState;

    public List<GameObject> turnOffState;

    private int buttonEnablesTime = 0;

    /// <summary>
    /// The value is read as a float and truncated. -1 means the key is absent, so a valueWhenActive
    /// of -1 would match that.
    /// </summary>
    private int state {
        get { return (int)PlayerPrefs.GetFloat(type.ToString(), NOT_IN_PREFS); }
        set { PlayerPrefs.SetFloat(type.ToString(), value); }
    }

    public void OnEnable() {
        buttonEnablesTime++;

        if (PlayerPrefs.GetInt("TotalRunAppTimes") == 1 && buttonEnablesTime == 1) {
            if (defaultState == buttonState.on) {
                PutButtonInActiveState();
            } else {
                PutButtonInDefaultState();
            }
        }

        if (state == valueWhenActive) {
            PutButtonInActiveState();
        } else {
            // With nothing stored, a default-on button activates and writes its value, which
            // claims the group.
            if (state == NOT_IN_PREFS && defaultState == buttonState.on) {
                PutButtonInActiveState();
            } else {
                PutButtonInDefaultState();
            }
        }

    }

    private void Update() {
		// This only switches the button off; turning it on comes from OnClick or OnEnable.
		if (state != valueWhenActive) {
            PutButtonInDefaultState();
        }
    }

    public void OnClick() {
		if (state == valueWhenActive) {
			return;
		}

        PutButtonInActiveState();
    }

    void PutButtonInActiveState() {
        SetActiveObjectList(normalState, true);
        SetActiveObjectList(turnOffState, false);
        state = valueWhenActive;
    }

    void PutButtonInDefaultState() {
        SetActiveObjectList(normalState, false);
        SetActiveObjectList(turnOffState, true);
    }

    public void SetActiveObjectList(List<GameObject> list, bool value) {
        foreach (GameObject gameObject in list) {
            gameObject.SetActive(value);
        }
        
    }


}
