/*
 * Each frame, while at least one pad is connected, clicks the steering button when the stored
 * setting differs from touch input and the vibrations button when its setting is nonzero, then
 * hides the Steering and Vibration objects. With no pad connected it shows them.
 */
using UnityEngine;
public class PadDetector : MonoBehaviour {
	public PadController padController;
	public GameObject Vibration;
	public GameObject Steering;
	public GUIButtonPressedOptions steeringButton;
	public GUIButtonPressedOptions vibrationsButton;
	private const string STEERING = "Steering";
	private const string VIBRATIONS = "Vibrations";

	void Start () {
	}
		
	void Update () {
		if (padController.PadCount() > 0) {	
			
			if ((int)PlayerPrefs.GetFloat(STEERING, (float)PlayerInput.TOUCH_INPUT) != PlayerInput.TOUCH_INPUT) {
				steeringButton.Click();
			}

			if ((int)PlayerPrefs.GetFloat(VIBRATIONS, 0) != 0) {
				vibrationsButton.Click();	
			}
			setActiveObjects(false);
		} else {
			setActiveObjects(true);
		}
	}

	private void setActiveObjects(bool state) {
		Steering.SetActive(state);
		Vibration.SetActive(state);
	}
}
