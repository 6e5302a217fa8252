using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen after a race: its distance, the world's record, the credits it earned and the
/// player's total, which counts up when coins are added.
/// </summary>
public class RestartMenu : MenuScreen
{
    public Text distanceText;
    public Text recordText;
    public Text creditsThisRaceText;
    public Text totalCreditsText;
    public float countingSpeed = 200f;

    private float shownTotal;

    public override void Show(float fadeTime = 0.3f, TransitionDirection direction = TransitionDirection.Forward)
    {
        base.Show(fadeTime, direction);
        distanceText.text = GameManager.LevelManager.TotalDistance + "米";
        recordText.text = GameManager.RecordDistanceActualWorld + "米";
        creditsThisRaceText.text = GameManager.CreditsThisRace.ToString();
        shownTotal = GameManager.TotalCredits;
        totalCreditsText.text = GameManager.TotalCredits.ToString();
    }

    /// <summary>
    /// Adds the coins to the saved credits; the total on screen counts up to the new balance.
    /// </summary>
    public void TotalCointCounting(int coins)
    {
        shownTotal = Mathf.Min(shownTotal, GameManager.TotalCredits);
        GameManager.TotalCredits += coins;
    }

    void Update()
    {
        if (shownTotal >= GameManager.TotalCredits)
            return;
        shownTotal = Mathf.Min(shownTotal + countingSpeed * Time.unscaledDeltaTime, GameManager.TotalCredits);
        totalCreditsText.text = ((int)shownTotal).ToString();
    }
}
