/*
 * Detects taps on the scroll area by recording the pointer when ScrollAreaManager reports input
 * starting and ending, and treating the pair as a tap when the two points lie close together. A
 * tap outside every ignored rectangle may first make an Android call, then tells RoundedScroll to
 * snap to the release point. It relies on ScrollAreaManager on the same object and on a Canvas and
 * a RoundedScroll found in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollAreaManager))]
public class ScrollAreaInput : MonoBehaviour
{
    private Canvas canvas;
    private ScrollAreaManager manager;
    private RoundedScroll roundedScroll;
    public List<RectTransform> ignoreList;
    private Vector2 startPosition;
    private Vector2 endPosition;
    public float clickMaxOffset = 10f;

    void Awake()
    {
        canvas = FindObjectOfType<Canvas>();
        manager = GetComponent<ScrollAreaManager>();
        roundedScroll = FindObjectOfType<RoundedScroll>();
    }

    void Update()
    {
        if (manager.GetInputStarted())
            startPosition = manager.GetPosition();
        if (manager.GetInputEnded())
        {
            endPosition = manager.GetPosition();
            CheckItemClicked();
        }
    }

    private void CheckItemClicked()
    {
        // The threshold is scaled by ReferenceDPI over the screen dpi, and a dpi of 0 gives a
        // ratio of 1. If the screen dpi is twice ReferenceDPI, 10 becomes 5 pixels.
        if (Vector2.Distance(startPosition, endPosition) < clickMaxOffset * (GameManager.ReferenceDPI / (Screen.dpi == 0 ? GameManager.ReferenceDPI : Screen.dpi)))
            ItemClicked();
    }

    private void ItemClicked()
    {
        // A release over any ignored rectangle cancels both the Android call and the snap.
        if (IntersectsIgnoreArea())
            return;
        // Only when the GAMETYPE preference equals "AD" does it call a static method on an Android
        // Java class. The call passes an ad-type string chosen from the PHONE preference, which
        // defaults to "native", and the number 12.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            string adType = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
                adType = "native";
            if (PlayerPrefs.GetString("PHONE") == "VIVO")
                adType = "interstitial";
            new AndroidJavaClass("edu.Ka").CallStatic("showKds", adType, 12);
        }
        roundedScroll.SetSnapTarget(endPosition);
    }

    private bool IntersectsIgnoreArea()
    {
        bool intersects = false;
        foreach (RectTransform ignore in ignoreList)
        {
            // Uses the Camera component on the canvas to map the release point into each
            // rectangle; the first match ends the search.
            if (RectTransformUtility.RectangleContainsScreenPoint(ignore, endPosition, canvas.GetComponent<Camera>()))
            {
                intersects = true;
                break;
            }
        }
        return intersects;
    }
}
