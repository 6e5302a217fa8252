/*
 * Drives an engine sound from 3D-touch pressure. While the game is in the Playing state, a
 * coroutine eases a pressure ratio toward the current one every frame and maps it to volume, up to
 * 0.7 times the saved SoundVolume, and to pitch between 0.3 and 1.15. Otherwise pitch, volume and
 * the eased value drop to zero.
 */
using UnityEngine;
using System.Collections;

public class EngineTouchSound : MonoBehaviour
{
    PlayerInput playerInput;
    AudioSource audioSource;

    void Awake()
    {
        // The coroutine starts before the fields below are assigned; its one-second wait comes
        // first, so they are set before the loop uses them.
        StartCoroutine(EngineSound());
        playerInput = FindObjectOfType<PlayerInput>();
        audioSource = GetComponent<AudioSource>();
    }

    float pressureLerper;

    IEnumerator EngineSound()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            PlayerInput.Touch3D touch = playerInput.Get3DTouch();
            if (touch.isPressureSupported && GameManager.CurrentState == GameManager.GameState.Playing)
            {
                float volume = PlayerPrefs.GetFloat("SoundVolume", 1);
                float targetPressure = (touch.pressure / touch.maxPressure);
                // Easing is frame-rate based: at 60 fps, going from 0 toward a target of 1 gives
                // about 0.05 after one frame.
                pressureLerper = Mathf.Lerp(pressureLerper, targetPressure, Time.deltaTime * 3);
                audioSource.volume = Mathf.Lerp(0, 0.7f * volume, pressureLerper);
                audioSource.pitch = Mathf.Lerp(0.3f, 1.15f, pressureLerper);
            }
            else
            {
                audioSource.pitch = audioSource.volume = pressureLerper = 0;
            }

            yield return 0;
        }
    }
}
