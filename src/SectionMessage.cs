/*
 * Shows this section's message one second after OnSectionStarted, through a name-based Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class SectionMessage : MonoBehaviour {
	[Tooltip("The message to display when this section is approaching")]
	public string message;

	public void OnSectionStarted() {
		Invoke ("ShowMessage", 1);
	}

	void ShowMessage() {
		GameManager.ShowInfo (message, 2, 0.3f);
	}

}
