/*
 * Static entry points for game feedback. An explosion vibrates the handheld only when vibrations
 * are enabled and SDKVibrations is off. Explosions, falling blocks and chains shake the camera
 * with different strengths, and PlayChain is a coroutine that waits 0.45 seconds before its shake.
 */
using UnityEngine;
using System.Collections;

public class VibrationManager : MonoBehaviour {

	public static bool SDKVibrations = false;

	static void PlayEffect(int id)
	{
		if(GameManager.VibrationsEnabled && SDKVibrations){
		}
	}

	public static void PlayExplosion()
	{
		if( !SDKVibrations && GameManager.VibrationsEnabled)
			Handheld.Vibrate();
		// The camera shake runs whether or not vibrations are enabled.
		Singleton<CameraShake>.Instance.StartShake (2);
	}
	public static void PlayCoinMultiplier()
	{
	}
	public static void PlayCollectingEnergy()
	{
	}
	public static void PlayCollectingCoin()
	{
	}
	public static void PlayNewRecord()
	{
	}
	public static void PlayButtonClick()
	{
	}
	public static void PlayAwardReceived()
	{
	}
	public static void PlayFallingBlock()
	{
		Singleton<CameraShake>.Instance.StartShake (15);
	}
	public static void PlayWhoosh()
	{
	}
	public static void PlayRobotStomp()
	{
	}
	public static void PlayPrizeMachineClick()
	{
	}
	public static IEnumerator PlayChain()
	{
		yield return new WaitForSeconds (0.45f);
		Singleton<CameraShake>.Instance.StartShake (10);
	}
	public static void PlayBoosters()
	{
	}

	public static void StopBoosters()
	{
		if(GameManager.VibrationsEnabled && SDKVibrations){
		}
	}
}
