using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message, or a message with a countdown of the seconds left, for a while.
/// </summary>
public class InfoPopup : MonoBehaviour
{
    public Text messageText;

    private string message;
    private float timeLeft;
    private bool countdown;

    public void ShowMessage(string text, float duration, float fadeTime)
    {
        Show(text, duration, false);
    }

    public void ShowCountdown(string text, float duration, float fadeTime)
    {
        Show(text, duration, true);
    }

    private void Show(string text, float duration, bool withCountdown)
    {
        message = text;
        timeLeft = duration;
        countdown = withCountdown;
        messageText.gameObject.SetActive(true);
        Refresh();
    }

    void Update()
    {
        if (timeLeft <= 0f)
            return;
        // Messages run in unscaled time so that they also go away while the game is paused.
        timeLeft -= Time.unscaledDeltaTime;
        if (timeLeft <= 0f)
            messageText.gameObject.SetActive(false);
        else
            Refresh();
    }

    private void Refresh()
    {
        messageText.text = countdown ? message + " " + Mathf.CeilToInt(timeLeft) : message;
    }
}
