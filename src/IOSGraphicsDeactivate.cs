/*
 * Holds one flag set in the inspector, and its enable handler is empty.
 */
using UnityEngine;

public class IOSGraphicsDeactivate : MonoBehaviour {

	public bool m_destroyGameObject;

	void OnEnable () {
	}
}
