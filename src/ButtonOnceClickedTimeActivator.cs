/*
 * Keeps the Button unclickable for a delay after each enable or call to InvokeButtonAfterTime.
 * During the delay it can also hide the target graphic and make the listed graphics transparent. A
 * single coroutine handle prevents overlapping waits: ShowButtonAfter starts a wait only when none
 * is pending, and the finished wait clears the handle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonOnceClickedTimeActivator : MonoBehaviour  {

    public bool hideButton = false;
    public float waitTime = 0.5f;
    public bool hideTableElements = false;
    public MaskableGraphic[] images_textsToHide;
    private Coroutine coroutine;

    
    void OnEnable()
    {
        GetComponent<Button>().enabled = false;
        setButtonState(false);
        setTableElementsColor(0);
        ShowButtonAfter(waitTime);
    }

    void ShowButtonAfter(float time)
    {
        if (coroutine == null)
        {
            coroutine = StartCoroutine(EnableButton(time));
        }
    }

    void OnDisable()
    {
        // Clearing the handle lets the next OnEnable start a new wait.
        coroutine = null;
    }

    IEnumerator EnableButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GetComponent<Button>().enabled = true;
        setButtonState(true);
        setTableElementsColor(255);
        coroutine = null;
    }

    /// <summary>
    /// Długość zaleckana: ~1s
    /// </summary>
    public void InvokeButtonAfterTime(float time)
    {
        // The pending wait is stopped first so that the new delay replaces it. Otherwise
        // ShowButtonAfter would do nothing.
        if (coroutine != null)
        { //coroutine zawsze może działać w Oneclicked
            StopCoroutine(coroutine);
        }
        coroutine = null;

        GetComponent<Button>().enabled = false;
        setButtonState(false);
        setTableElementsColor(0);
        ShowButtonAfter(time);
    }

    void setButtonState(bool state)
    {
        if (hideButton)
        {
            GetComponent<Button>().targetGraphic.enabled = state;
        }
    }

    void setTableElementsColor(int colorValue)
    {
        if (hideTableElements)
        {
            for (int i = 0; i < images_textsToHide.Length; i++)
            {
                Color color = images_textsToHide[i].color;
                // Only alpha changes; callers pass 0 to hide and 255 to show.
                color.a = colorValue;
                images_textsToHide[i].color = color;
            }
        }
    }
}
