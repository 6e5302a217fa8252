/*
 * Each frame, enables the Button only when the pause menu has the exit pad button selected or no
 * gamepad is counted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitButtonDeactivator : MonoBehaviour
{
    public PadMenu pausePadMenu;
    public PadController padController;
    public PadButton exitPadButton;
    public Button button;

    void Start()
    {
        // These calls replace any values assigned in the inspector with components on this object.
        exitPadButton = GetComponent<PadButton>();
        button = GetComponent<Button>();
    }

    void Update()
    {
        if (pausePadMenu.Selected != exitPadButton && padController.PadCount() > 0)
        {
            button.enabled = false;
        }
        else
        {
            button.enabled = true;
        }
    }

}
