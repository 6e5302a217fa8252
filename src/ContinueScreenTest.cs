/*
 * Countdown screen for the continue offer: when enabled, it waits m_delayAtStart seconds, then
 * drains a slider from 1 over m_continueTime seconds and resigns when it runs out. The ad button
 * instead shows a rewarded ad, then continues or resigns depending on whether the ad was watched
 * to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

public class ContinueScreenTest : MonoBehaviour
{

    public GameManager gameManager;
	AdAdapter adAdapter;

    public Slider slider;

    public float m_continueTime = 10;

    public float m_delayAtStart = 1;

    bool isInitializeEnable = true;

    void Awake()
    {
        adAdapter = FindObjectOfType<AdAdapter>();
    }

    // Use this for initialization
    void OnEnable()
    {
        isInitializeEnable = false;
        slider.value = 1;
        // The coroutine is started by name, so the string-based StopCoroutine calls can stop it.
        StartCoroutine("Timer");
    }

    void OnDisable()
    {
        StopCoroutine("Timer");
    }


    IEnumerator Timer()
    {
        yield return 0;

        yield return new WaitForSeconds(m_delayAtStart);

        float time = 1;

        while(time >= slider.minValue)
        {
            // Each frame removes deltaTime / m_continueTime, so with the default 10 seconds the
            // value drops by about 0.1 per second.
            time = time - Time.deltaTime / (m_continueTime);

            slider.value = time;

            yield return 0;
        }

        CloseButtonClicked();
    }


    public void AdButtonClicked()
	{
        StopCoroutine("Timer");
        if (adAdapter.IsRewardAdReady())
        {
            adAdapter.ShowRewardAds(null, OnRewardAdFinishCallback);
        }
	}

    public void CloseButtonClicked()
    {
        gameManager.Resignation();

        CloseScreen();
    }

    void CloseScreen()
    {
        StopCoroutine("Timer");
    }


    /// <summary>
    /// Only a fully watched ad continues the game; a skipped ad counts as resigning.
    /// </summary>
    void OnRewardAdFinishCallback(bool isUserWatchedWholeAd)
    {
        if (!isUserWatchedWholeAd)
        {
            gameManager.Resignation();
        }
        else
        {
            gameManager.OnFullAdShowClick();
        }

        CloseScreen();
    }
}
