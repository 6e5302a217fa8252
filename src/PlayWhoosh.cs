/*
 * Plays this object's clip at the saved sound volume when an obstacle collider enters its trigger,
 * and vibrates on every trigger entry.
 */
using UnityEngine;

public class PlayWhoosh : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (!SoundManager.sfxTurnedOff && other.tag == "ObstacleCollider")
		{	
			GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip, PlayerPrefs.GetFloat("SoundVolume"));
		}
		VibrationManager.PlayWhoosh();
				
	}


}
