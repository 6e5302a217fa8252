/*
 * Multiplies the player's speed by increaseFactor on each OnSectionStarted and shows a message.
 */
using UnityEngine; 

public class SpeedIncreaser : MonoBehaviour {
	[Tooltip("Factor to increase the speed by")]
	public float increaseFactor;

	[Tooltip("Message to display")]
	public string message;

    /// <summary>
    /// Defaults for new components; values saved in the inspector replace them.
    /// </summary>
    public SpeedIncreaser() {
        increaseFactor = 1.1f;
        message = "速度增加!";
    }

    public void OnSectionStarted() {
		// Compounds across calls: 1.1 applied twice gives 1.21 times the speed.
		GameManager.Player.speed *= increaseFactor;
        GameManager.ShowInfo (message, 2, 0.3f);
	}
}
