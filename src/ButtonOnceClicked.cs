/*
 * A Button that passes only the first click after each enable on to its handlers, and ignores
 * later clicks until the object is disabled and enabled again. When soundsEnabled is set, every
 * press plays the pressed sound and a vibration, but only the accepted click plays the release
 * sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Exclusive variant for GUI!
/// Does not support multitouch
/// </summary>
public class ButtonOnceClicked : Button
{
    bool clicked;
    private SoundManager soundManager;

    [SerializeField]
    public bool soundsEnabled = true;

    protected override void Awake()
    {
        base.Awake();
        soundManager = FindObjectOfType<SoundManager>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Re-arms the button so that the next click is accepted again.
        this.clicked = false;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (soundsEnabled)
        {
            soundManager.PlayOnPressed(SoundManager.SoundEffects.BUTTON_PRESSED);
            VibrationManager.PlayButtonClick();
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!clicked)
        {
            this.clicked = true;
            base.OnPointerClick(eventData);

            if (soundsEnabled)
            {
                soundManager.PlayOnPressed(SoundManager.SoundEffects.BUTTON_RELEASED);
            }
        }
    }
}
