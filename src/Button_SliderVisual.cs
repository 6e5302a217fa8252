/*
 * Every frame, shows one of two sets of objects and hides the other. The choice depends on whether
 * this object's slider is at or below the turn-off value of the SliderFillDeactivator beside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_SliderVisual : MonoBehaviour {

    [SerializeField]
    GameObject[] objectsInActiveState;

    [SerializeField]
    GameObject[] objectsInDeactiveState;

    Slider slider;
    SliderFillDeactivator fillDeactivator;

	void Awake () {
        slider = GetComponent<Slider>();
        fillDeactivator = GetComponent<SliderFillDeactivator>();
	}

    void Update () {
        refresh();
	}

    void refresh()
    {
        if (isSliderZero())
        {
            setActiveObjectsInTable(objectsInDeactiveState, true);
            setActiveObjectsInTable(objectsInActiveState, false);
        }
        else
        {
            setActiveObjectsInTable(objectsInActiveState, true);
            setActiveObjectsInTable(objectsInDeactiveState, false);
        }
    }

    void setActiveObjectsInTable(GameObject[] collection, bool active)
    {
        foreach(GameObject gameObject in collection)
        {
            gameObject.SetActive(active);
        }
    }

    bool isSliderZero()
    {
        // For example, with turnOffValue 0.05, a value of 0.05 or 0.03 counts as zero and shows
        // objectsInDeactiveState.
        return slider.value <= fillDeactivator.turnOffValue;
    }
}
