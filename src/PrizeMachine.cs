using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize machine: a start draws one of the prizes, which its screen then shows. It credits
/// nothing itself; the caller hands the win on.
/// </summary>
public class PrizeMachine : MonoBehaviour
{
    public static PrizeMachine Instance { get; private set; }

    [Tooltip("Coin amounts the machine can land on, each equally likely")]
    public int[] prizes = { 50, 100, 150, 200, 300, 500 };
    public Text wonText;

    private int lastWonAmount;

    void Awake()
    {
        Instance = this;
    }

    public void StartPrizeMachine()
    {
        lastWonAmount = prizes[Random.Range(0, prizes.Length)];
        VibrationManager.PlayPrizeMachineClick();
        wonText.text = "+" + lastWonAmount;
    }

    public int GetLastWonAmmount()
    {
        return lastWonAmount;
    }
}
