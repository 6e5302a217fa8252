/*
 * Holds a serialized vibration id, a provider and a started flag.
 */
using UnityEngine;

public class VibrationStarter : MonoBehaviour {

	[SerializeField] int vibrationID;
	IsReadyAble vibrationProvider;
	bool startedVibrations = false;

}
