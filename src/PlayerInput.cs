/*
 * Turns device input into a steering value from -1 to 1. GetSteerInput reads the Steering
 * preference: touch mode takes the pressed side of the screen and adds any gamepad input, while
 * accelerometer mode scales device tilt. The touch path keeps state across calls, so the side
 * pressed most recently wins and releasing it returns to the other. Get3DTouch reports the
 * pressure of the touch on the current steering side for PlayerControl's pressure boost.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public enum InputType
    {
        PC,
        Mobile,
        Pad
    }

    public PadController padC;
    /// <summary>
    /// These values are stored as a float under the Steering preference and cast back to int on
    /// reading.
    /// </summary>
    public static int TOUCH_INPUT = 1;
    public static int ACCELEROMATR_INPUT = 0;
    public PadMenu GameMenu;
    private bool menuChanged;

    private bool gameActivated = true;

    /// <summary>
    /// Last steering value; mobileInput compares against it, so it must persist between calls.
    /// </summary>
    private float touch;
    private float touch2;

    private float touch3;
    private float touch4;

    private float accelerometrInput;
    private int connectedPadCount;
    private bool knownPadAttached;

    private bool isDirectionChangeAble = true;

    private bool leftTouch;
    private bool rightTouch;
    private bool lastLeftTouch;
    private bool lastRightTouch;

    private float curveIndex;
    private float curveValue;

    public AnimationCurve inputSmoothing;


    /// <summary>
    /// Pressure sample; maxPressure lets callers normalise pressure to 0 to 1.
    /// </summary>
    public class Touch3D
    {
        public float pressure;
        public float maxPressure;
        public bool isPressureSupported;
    }


    /// <summary>
    /// Runs first in each mobileInput call so the last flags hold the previous call's sides for
    /// release detection.
    /// </summary>
    void resetFlags()
    {
        lastLeftTouch = leftTouch;
        lastRightTouch = rightTouch;
        leftTouch = false;
        rightTouch = false;
    }

    float  mobileInput()
    {
        this.resetFlags();
        if (Input.touchCount > 0)
        {

            foreach (var touch in Input.touches)
            {
                // Screen y runs up from the bottom, so touches in the top quarter are ignored.
                if (touch.position.y < 0.75f * Screen.height)
                {
                    int side = (touch.position.x < 0.5f * Screen.width) ? -1 : 1;

                    rightTouch |= (side == 1);
                    leftTouch |= (side == -1);
                }
            }
        }
        else
        {
            // With no fingers down steering drops straight to 0 and the direction latch is left as
            // it was.
            return touch = 0;
        }


        // The OR keeps an open latch open; it closes only when a new direction is chosen below.
        isDirectionChangeAble |= isDirectionChangeAbleFun();


        // Example: holding right gives 1; adding left leaves the latch open from the last call, so
        // it becomes -1; releasing left reopens it through sideReleased, giving 1 again.
        if (isDirectionChangeAble)
        {
            var tempTouch = touch;
            if (rightTouch && touch != 1.0f)
            {
                isDirectionChangeAble = false;
                tempTouch = 1;
            }
            // Checked after right, so when the latch is open and both sides are held, left wins.
            if (leftTouch && touch != -1)
            {
                isDirectionChangeAble = false;
                tempTouch = -1;
            }
            return touch = tempTouch;
        }

        return touch;

    }
    /// <summary>
    /// True when no finger is on the side opposite the current direction, when steering is 0, or
    /// when a side was let go since the last call.
    /// </summary>
    bool isDirectionChangeAbleFun()
    {
        bool oppositeSideFree;

        oppositeSideFree = (touch == -1 && !(rightTouch)) || (touch == 1 && !(leftTouch)) || (touch == 0);
        bool sideReleased = (lastLeftTouch && !(leftTouch)) || (lastRightTouch && !(rightTouch));

        return oppositeSideFree || sideReleased;

    }


    public Touch3D Get3DTouch()
    {

        Touch3D result;

        if (Input.touchPressureSupported)
        {

            if ((int)PlayerPrefs.GetFloat("Steering", TOUCH_INPUT) == TOUCH_INPUT)
            {

                // Calling GetSteerInput here updates the same steering state as PlayerControl's
                // own call.
                var direction = GetSteerInput();

                foreach (var touch in Input.touches)
                {
                    if (touch.position.y < 0.75f * Screen.height)
                    {

                        int side = (touch.position.x < 0.5f * Screen.width) ? -1 : 1;
        
                        // Mathf.Sign returns 1 for 0, so with no steering a right-half touch
                        // matches.
                        if (Mathf.Approximately(Mathf.Sign(side), Mathf.Sign(direction)))
                        {
                            result = new Touch3D();
                            result.pressure = touch.pressure;
                            result.maxPressure = touch.maximumPossiblePressure;
                            result.isPressureSupported = true;
                            return result;
                        }

                    }
                }
            }

            // Pressure is supported but no touch matches: pressure 0, so no boost.
            result = new Touch3D();
            result.pressure = 0f;
            result.maxPressure = 1f;
            result.isPressureSupported = true;

            return result;
        }

        // Without pressure support this reports pressure 1 but flags it unsupported, and
        // PlayerControl then uses no pressure.
        result = new Touch3D();
        result.pressure = 1f;
        result.maxPressure = 1f;
        result.isPressureSupported = false;

        return result;
    }

    public float GetSteerInput()
    {
        var touchControlType = (int)PlayerPrefs.GetFloat("Steering", TOUCH_INPUT);

        if (touchControlType == TOUCH_INPUT)
        {
            touch = mobileInput();

            // Pad input is added on top of the touch value, and the sum is clamped below.
            switchToPad();
        }
        else
        {
            touch = accelerometerInput();
        }
        touch = Mathf.Clamp(touch, -1, 1);
        return touch;
    }

    private float PCInput()
    {
        touch = Input.GetAxisRaw("Horizontal");
        if (touch != 0f)
        {
            touch = touch == 0f ? 0f : Mathf.Sign(touch);
            return touch;
        }
        else
        {
            return 0f;
        }
    }
    /// <summary>
    /// Doubling each stick and averaging equals summing them: right 0.8 and left 0.6 give (1.6 +
    /// 1.2) / 2 = 1.4, clamped to 1.
    /// </summary>
    private float PadInput()
    {
        connectedPadCount = padC.PadCount();
        if (connectedPadCount > 0)
        {
            touch = padC.getAnalog(ControllerAnalogs.RIGHTX) * 2; //Trigger2(PS) DX: TriggerRight axis(range -2 to 2)
            touch = Mathf.Clamp(touch, -2, 2);
            touch2 = padC.getAnalog(ControllerAnalogs.LEFTX) * 2; //Trigger1(PS) DX: TriggerLeft  axis(range -2 to 2)
            touch2 = Mathf.Clamp(touch2, -2, 2);

            touch = (touch + touch2) / 2;

            if (touch > 1)
                touch = 1;
            if (touch < -1)
                touch = -1;

            //5 driiver side trigger arm value

            touch3 = Input.GetAxis("1_5th axis"); //Trigger1(PS) DX: TriggerLeft  armup/down less261 more284 PS3 touch axisx
            touch4 = Input.GetAxis("2_5th axis"); //Trigger1(PS) DX: TriggerRight armup/down less261 more284 PS3 touch axisx

            curveIndex = Mathf.Clamp(touch, -1, 1);
            // The curve reshapes the combined stick value; results smaller than 0.01 in size count
            // as dead zone.
            curveValue = inputSmoothing.Evaluate(curveIndex);

            if (Mathf.Abs(curveValue) < 0.01)
            {
                curveValue = 0;
            }

            if (menuChanged == true)
            {
                var stickPosition = padC.getAnalog(ControllerAnalogs.RIGHTX) + padC.getAnalog(ControllerAnalogs.LEFTX) + 0.1f;
                if (touch * 2 < stickPosition)
                    curveValue = 0;

                menuChanged = false;
                gameActivated = false;
            }
            // The two extra axes are added without clamping; GetSteerInput clamps the final total.
            return curveValue + touch3 + touch4;
        }
        return 0f;
    }


    private float accelerometerInput()
    {
        if (Input.acceleration.x != 0)
        {
            // Acceleration is in g, so a sideways tilt of 1/6 g already gives full steering, and
            // 0.1 becomes 0.6.
            accelerometrInput = Mathf.Clamp(Input.acceleration.x * 6f, -1, 1);
            return accelerometrInput;
        }
        else
        {
            return 0f;
        }
    }


    private void switchToPad()
    {
        connectedPadCount = padC.PadCount();
        if (connectedPadCount > 0)
        {
            touch += PadInput();
        }
    }


}
