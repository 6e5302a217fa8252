/*
 * Each frame the player's energy is copied to the slider. Below the `empty` threshold, a countdown
 * in `change` makes the slider's fill blink and toggles the low-energy object; a crash always
 * hides that object. For example, with blinkSpeedChange 0.5 the fill stays opaque while change
 * falls from 0.5 to 0, turns transparent from 0 to -0.5, and then the timer resets, so one blink
 * lasts about one second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnergySlider : MonoBehaviour {


    public PlayerEnergy playerEnergy;

    /// <summary>
    /// Blink timer: positive values give the opaque half of the blink, negative values the
    /// transparent half.
    /// </summary>
    Slider slider;
    float change;
    public float blinkSpeedChange;

    public float empty;
    public GameObject lowEnergy;

    public PlayerControl playerControler;

    void Start () {
        slider = GetComponent<Slider>();
        // Starting at the top of the range makes the first low-energy phase the opaque one, with
        // the warning shown.
        change = blinkSpeedChange;
        lowEnergy.SetActive(false);
    }
	
	void FixedUpdate () {

    }

    void Update () {

        float energyAmount = playerEnergy.GetEnergyAmount();
        slider.value = energyAmount;

        if (energyAmount < empty)
        {
            if (change < 0) 
            {
                BelowValue_ChangeColorAlphaSlider(true);
                // During the transparent half the warning is hidden only when energyFactor is at
                // least 1 and the player is not crashed.
                if (playerControler.energyFactor >= 1 && !playerControler.IfIsCrashed()) lowEnergy.SetActive(false);
            } 
            else
            {
                BelowValue_ChangeColorAlphaSlider(false);
                if (!playerControler.IfIsCrashed()) lowEnergy.SetActive(true);
            }

            // Once the timer passes -blinkSpeedChange it starts over.
            if (change < -blinkSpeedChange)
            {
                change = blinkSpeedChange;
            }

            change -= Time.deltaTime;

        }
        else
        {
            BelowValue_ChangeColorAlphaSlider(false);
            lowEnergy.SetActive(false);
            // Rearms the timer so the next drop below `empty` starts with the opaque half.
            change = blinkSpeedChange;
        }

        // Checked after the branches so a crash overrides any earlier SetActive(true) this frame.
        if (playerControler.IfIsCrashed()) lowEnergy.SetActive(false);
    }

    void BelowValue_ChangeColorAlphaSlider(bool isBelow)
    {
        // Looks up the child Image named "Fill"; if there is none, nothing changes.
        Image fill = slider.GetComponentsInChildren<Image>().FirstOrDefault(t => t.name == "Fill");

        if (fill != null)
        {
            if (isBelow)
            {
                Color color = fill.color;
                color.a = 0f;
                fill.color = color;
            }
            else
            {
                Color color = fill.color;
                color.a = 1f;
                fill.color = color;
            }
        }
    }




    void Reset()
    {
        Image fill = slider.GetComponentsInChildren<Image>().FirstOrDefault(t => t.name == "Fill");
        Color color = fill.color;
        color.a = 1f;
        fill.color = color;
    }
}
