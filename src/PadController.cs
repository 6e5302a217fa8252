/*
 * Polls gamepads for the game: analog values come straight from named input axes, while each
 * digital button, the four D-pad directions included, is sampled once per frame into held and
 * compared with the previous frame's lastHeld. That comparison gives presses and releases that are
 * true for exactly one frame. Read samples at most once per frame, so Update, isPressed and
 * isReleased agree whichever order they run in. Update also keeps wasPadControllerLast, which a
 * touch clears and pad input sets.
 */
using UnityEngine;

/// <summary>
/// Reads the gamepads the device reports: sticks and triggers as axes, buttons and the D-pad as
/// presses and releases that last one frame. Remembers whether the pad or the touch screen was
/// used last.
/// </summary>
public class PadController : MonoBehaviour
{
    /// <summary>
    /// getAnalog indexes this array by the ControllerAnalogs integer value, so the order must
    /// follow that enum; AnyPadInput also scans every entry.
    /// </summary>
    private static readonly string[] axisNames = { "LeftStickX", "LeftStickY", "RightStickX", "RightStickY", "LeftTrigger", "RightTrigger" };
    /// <summary>
    /// A D-pad axis counts as a held direction only beyond plus or minus 0.5: DPadY at 0.7 is UP,
    /// and at 0.3 is nothing.
    /// </summary>
    private const float dPadThreshold = 0.5f;

    public bool wasPadControllerLast;

    /// <summary>
    /// Indexed by ControllerButtons value; Read fills every slot, and a value of 13 or more would
    /// be out of range in isPressed and isReleased.
    /// </summary>
    private bool[] held = new bool[13];
    private bool[] lastHeld = new bool[13];
    /// <summary>
    /// Starts at -1 so the first Read always samples, because frameCount is never negative.
    /// </summary>
    private int readFrame = -1;

    public int PadCount()
    {
        int count = 0;
        // Empty names are skipped, so empty slots in the list do not count as pads.
        foreach (string joystick in Input.GetJoystickNames())
        {
            if (!string.IsNullOrEmpty(joystick))
                count++;
        }
        return count;
    }

    public float getAnalog(ControllerAnalogs analog)
    {
        return Input.GetAxis(axisNames[(int)analog]);
    }

    public bool isPressed(ControllerButtons button)
    {
        Read();
        // True only on the frame a button goes from up to down; a button held for many frames
        // reports a press once.
        return held[(int)button] && !lastHeld[(int)button];
    }

    public bool isReleased(ControllerButtons button)
    {
        Read();
        return !held[(int)button] && lastHeld[(int)button];
    }

    void Update()
    {
        Read();
        // A touch wins over pad input in the same frame; with neither, the flag keeps its last
        // value.
        if (Input.touchCount > 0)
            wasPadControllerLast = false;
        else if (PadCount() > 0 && AnyPadInput())
            wasPadControllerLast = true;
    }

    /// <summary>
    /// Takes this frame's state once, so every caller in the frame sees the same edges.
    /// </summary>
    private void Read()
    {
        if (readFrame == Time.frameCount)
            return;
        readFrame = Time.frameCount;
        // Swapping the arrays, rather than copying, turns last frame's samples into lastHeld and
        // reuses the older buffer, which the loop below then overwrites completely.
        bool[] swap = lastHeld;
        lastHeld = held;
        held = swap;
        // With no pad connected every button reads as up, so a button that was held when the pad
        // vanished gives one release edge.
        bool connected = PadCount() > 0;
        for (int i = 0; i < held.Length; i++)
            held[i] = connected && IsHeld((ControllerButtons)i);
    }

    private bool IsHeld(ControllerButtons button)
    {
        switch (button)
        {
            case ControllerButtons.BUTA: return Input.GetKey(KeyCode.JoystickButton0);
            case ControllerButtons.BUTB: return Input.GetKey(KeyCode.JoystickButton1);
            case ControllerButtons.BUTX: return Input.GetKey(KeyCode.JoystickButton2);
            case ControllerButtons.BUTY: return Input.GetKey(KeyCode.JoystickButton3);
            case ControllerButtons.LEFTTOP: return Input.GetKey(KeyCode.JoystickButton4);
            case ControllerButtons.RIGHTTOP: return Input.GetKey(KeyCode.JoystickButton5);
            case ControllerButtons.PAUSE: return Input.GetKey(KeyCode.JoystickButton7);
            case ControllerButtons.LAS_BUTTON: return Input.GetKey(KeyCode.JoystickButton8);
            case ControllerButtons.RAS_BUTTON: return Input.GetKey(KeyCode.JoystickButton9);
            case ControllerButtons.UP: return Input.GetAxis("DPadY") > dPadThreshold;
            case ControllerButtons.DOWN: return Input.GetAxis("DPadY") < -dPadThreshold;
            case ControllerButtons.LEFT: return Input.GetAxis("DPadX") < -dPadThreshold;
            case ControllerButtons.RIGHT: return Input.GetAxis("DPadX") > dPadThreshold;
        }
        // A button with no case here is never held.
        return false;
    }

    /// <summary>
    /// Relies on this frame's held array, so Read must run first, as it does in Update; axes count
    /// only past a 0.1 dead zone.
    /// </summary>
    private bool AnyPadInput()
    {
        foreach (bool h in held)
        {
            if (h)
                return true;
        }
        foreach (string axis in axisNames)
        {
            if (Mathf.Abs(Input.GetAxis(axis)) > 0.1f)
                return true;
        }
        return false;
    }
}
