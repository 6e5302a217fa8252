/*
 * After each frame's updates, a slider value below turnOffValue is forced to 0 and its fill image
 * made fully transparent. Otherwise the fill is set to opaque white, which replaces any other tint
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderFillDeactivator : MonoBehaviour
{
    public float turnOffValue;
    private Image fill;
    private Slider slider;

    void Awake()
    {
        slider = GetComponent<Slider>();
        fill = slider.fillRect.GetComponent<Image>();
    }

    void LateUpdate()
    {
        if (slider.value < turnOffValue)
        {
            fill.color = new Color(0, 0, 0, 0);
            slider.value = 0;
        }
        else
            fill.color = new Color(1, 1, 1, 1);
    }
}
