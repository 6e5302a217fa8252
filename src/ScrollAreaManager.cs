/*
 * Turns the first touch into scroll motion for RoundedScroll. When a touch begins it turns
 * snapping off and clears velocity. While touching, it finds the child ScrollAreaReceiver under
 * the point, scales the touch delta, filters it through that receiver and moves the scroll. On
 * release it turns snapping back on and passes the last velocity, scaled down, as a fling.
 * ScrollAreaInput reads the start and end flags it exposes to detect taps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollAreaManager : MonoBehaviour
{

    public Canvas canvas;
    private List<ScrollAreaReceiver> scrollAreaReceiverList;
    private RoundedScroll roundedScroll;
    private ScrollAreaInput scrollAreaInput;

    private Vector2 lastPosition;
    private Vector2 position;
    private Vector2 fakePosition;
    private Vector2 lastPositiveTouchVelocity;
    private Vector2 velocity;
    private int touchCount;
    private int lastTouchCount;
    private bool inputStarted;
    private bool inputEnded;
    private bool inputNow;
    private bool touchInput;
    private bool scrollEnabled = true;

    void Awake()
    {
        // An off-screen point that stands for no pointer; positions are compared to it by value.
        fakePosition = new Vector2(-100f, -200f);
        scrollAreaReceiverList = new List<ScrollAreaReceiver>();
        roundedScroll = FindObjectOfType<RoundedScroll>();
        scrollAreaInput = GetComponent<ScrollAreaInput>();
        for (int i = 0; i < transform.childCount; i++)
            scrollAreaReceiverList.Add(transform.GetChild(i).GetComponent<ScrollAreaReceiver>());
    }

    void Update()
    {
        if (!scrollEnabled)
            return;
        TouchInput();
        if (inputStarted)
        {
            roundedScroll.SetSnapEnabled(false);
            roundedScroll.SetVelocity(0);
            velocity = Vector2.zero;
            lastPositiveTouchVelocity = Vector2.zero;
        }
        if (inputEnded)
        {
            roundedScroll.SetSnapEnabled(true);
            if (touchInput)
                velocity = lastPositiveTouchVelocity;
            // Shrinks the fling and merges the axes, so (0, 300) becomes (0, 3) and is passed on
            // as 3; receivers zero the axis they ignore.
            velocity *= 0.01f;
            roundedScroll.SetVelocity(velocity.x + velocity.y);
            velocity = Vector2.zero;
            // Resets to the no-pointer point so the next drag does not start from a stale
            // position.
            position = fakePosition;
        }
        if (inputNow)
            MoveDetection();
    }

    private void PCInput()
    {
        inputStarted = Input.GetMouseButtonDown(0);
        inputEnded = Input.GetMouseButtonUp(0);
        inputNow = Input.GetMouseButton(0);
        lastPosition = position;
        position = inputNow ? (Vector2)Input.mousePosition : fakePosition;
        touchInput = false;
    }

    private void TouchInput()
    {
        inputStarted = TouchStarted();
        inputEnded = TouchEnded();
        inputNow = TouchNow();
        // Only the first touch is followed.
        position = TouchNow() ? Input.touches[0].position : fakePosition;
        touchInput = true;
    }

    public Vector2 GetPosition()
    {
        return Input.mousePosition;
    }

    private void MoveDetection()
    {
        ScrollAreaReceiver receiver = GetReceiver(position);
        // Skips frames outside every receiver or without a real pointer point.
        if (receiver == null || position == fakePosition || lastPosition == fakePosition)
            return;
        float sizeRatio = GameManager.ReferenceDPI / (Screen.dpi == 0 ? GameManager.ReferenceDPI : Screen.dpi);
        if (touchInput)
        {
            Debug.Log(sizeRatio);
            // Scales the touch delta by the dpi ratio and by 10, so a delta of (0, 4) at ratio 0.5
            // becomes (0, 20) and then (0, 19) after the 0.95 damping.
            velocity = TouchNow() ? Input.touches[0].deltaPosition * sizeRatio * 10 : Vector2.zero;
        }
        else
            velocity = position - lastPosition;
        velocity *= 0.95f;
        velocity = receiver.GetTransformedVelocity(velocity);
        // Kept so that the release can turn it into a fling.
        lastPositiveTouchVelocity = velocity;
        roundedScroll.MoveScroll(velocity.x, velocity.y);
    }

    private ScrollAreaReceiver GetReceiver(Vector2 position)
    {
        foreach (ScrollAreaReceiver scrollAreaReceiver in scrollAreaReceiverList)
        {
            RectTransform t = scrollAreaReceiver.GetComponent<RectTransform>();
            // Builds the rectangle from the receiver's anchors, treated as fractions of the whole
            // screen: anchors 0.25 to 0.75 on a 1000-pixel-wide screen give a center of 500 and a
            // width of 500.
            Vector3 center = new Vector3((t.anchorMin.x + t.anchorMax.x) / 2, (t.anchorMin.y + t.anchorMax.y) / 2);
            Vector3 size = new Vector3(t.anchorMax.x - t.anchorMin.x, t.anchorMax.y - t.anchorMin.y);
            center.x = center.x * Screen.width;
            size.x = size.x * Screen.width;
            center.y = center.y * Screen.height;
            size.y = size.y * Screen.height;
            Bounds scrollBounds = new Bounds(center, size);
            // The first receiver whose rectangle contains the point wins.
            if (scrollBounds.Contains(position))
                return scrollAreaReceiver;
        }
        return null;
    }

    public bool TouchStarted()
    {
        return TouchNow() && Input.touches[0].phase == TouchPhase.Began;
    }

    public bool TouchEnded()
    {
        return TouchNow() && Input.touches[0].phase == TouchPhase.Ended;
    }

    public bool TouchNow()
    {
        return Input.touchCount > 0;
    }

    public void SetEnabled(bool value)
    {
        scrollEnabled = value;
        // Tap detection is switched together with scrolling.
        if (scrollAreaInput != null)
            scrollAreaInput.enabled = value;
    }

    public bool GetInputStarted()
    {
        return inputStarted;
    }

    public bool GetInputEnded()
    {
        return inputEnded;
    }

    public bool GetInputNow()
    {
        return inputNow;
    }

}
