/*
 * Drives a two-state toggle stored as a float in PlayerPrefs under buttonName, where 0 means off
 * and any other value means on. Each state has a resting set and a pressed set of objects.
 * Enabling shows the resting set for the stored value, pointer down switches to the matching
 * pressed set, and pointer up calls Click, which flips the value and shows the new resting set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIButtonPressedOptions : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public string buttonName;
    private int buttonEnablesTime = 0;
    public List<GameObject> normalState;
    public List<GameObject> pressedStateAfterNormal;
    public List<GameObject> pressedStateAfterOff;
    public List<GameObject> turnOffState;

    [SerializeField, Range(0,1)]
    int defaultValue = 1;

    public void OnEnable()
    {
        buttonEnablesTime++;
        // On the first app run, this instance's first enable resets the stored value to
        // defaultValue; a missing TotalRunAppTimes counts as 1.
        if (PlayerPrefs.GetInt("TotalRunAppTimes",1) == 1 && buttonEnablesTime == 1)
        {
            SetActiveObjectList(normalState, true);
            SetActiveObjectList(turnOffState, false);
            PlayerPrefs.SetFloat(buttonName, defaultValue);
        }

        if (!PlayerPrefs.HasKey(buttonName))
        {
            PlayerPrefs.SetFloat(buttonName, defaultValue);
        }

        // For example, a stored 0.5 counts as on; Click then stores 0 and later 1, never the
        // original value.
        if (PlayerPrefs.GetFloat(buttonName) != 0)
        {
            SetActiveObjectList(normalState, true);
            SetActiveObjectList(turnOffState, false);
        } else
        {
            SetActiveObjectList(normalState, false);
            SetActiveObjectList(turnOffState, true);
        }
        SetActiveObjectList(pressedStateAfterNormal, false);
        SetActiveObjectList(pressedStateAfterOff, false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (PlayerPrefs.GetFloat(buttonName) != 0)
        {
            SetActiveObjectList(pressedStateAfterNormal, true);
            SetActiveObjectList(pressedStateAfterOff, false);
        } else
        {
            SetActiveObjectList(pressedStateAfterOff, true);
            SetActiveObjectList(pressedStateAfterNormal, false);
        }
        SetActiveObjectList(normalState, false);
        SetActiveObjectList(turnOffState, false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Click();
    }

    public void Click()
    {
        
        if (PlayerPrefs.GetFloat(buttonName) != 0)
        {
            // OnPointerDown has already hidden both resting sets, so only the new one needs to be
            // shown.
            SetActiveObjectList(turnOffState, true);
            PlayerPrefs.SetFloat(buttonName, 0);

        } else
        {
            SetActiveObjectList(normalState, true);
            PlayerPrefs.SetFloat(buttonName, 1);
            
        }
        SetActiveObjectList(pressedStateAfterNormal, false);
        SetActiveObjectList(pressedStateAfterOff, false);
    }

    public void SetActiveObjectList(List<GameObject> list, bool value)
    {
        foreach(GameObject go in list)
        {
            go.SetActive(value);
        }
    }
}
