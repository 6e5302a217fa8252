/*
 * Debug panel that sets PlayerControl.pressureBoost from a number typed in a Text field and steps
 * it up or down by one, writing the new value back to the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_3DTOUCH : MonoBehaviour
{


    public Text tex;
    public Text texSwitch;

    private PlayerControl control;
    /// <summary>
    /// Starts at -1 so the SwitchSteer call in Awake brings it to 0.
    /// </summary>
    private int cnt = -1;

    // Use this for initialization
    void Awake()
    {
        control = GameObject.FindObjectOfType<PlayerControl>();

        control.pressureBoost = float.Parse(tex.text);
        SwitchSteer();
    }


    public void Add()
    {
        float value = float.Parse(tex.text) + 1;
        control.pressureBoost = value;
        tex.text = value.ToString();
    }

    public void Sub()
    {
        float value = float.Parse(tex.text) - 1;
        control.pressureBoost = value;
        tex.text = value.ToString();
    }

    public void SwitchSteer()
    {
        cnt++;
    }

}
