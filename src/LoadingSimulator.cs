/*
 * Raises a slider by elapsed time divided by loadingTime, and restarts from zero whenever the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingSimulator : MonoBehaviour {

	public Slider slider;

	public float loadingTime = 2.0f;

	float timer = 0;

	void OnEnable () {
		timer = 0;
	}

	void Update ()
	{
		timer += (Time.deltaTime/loadingTime);

			slider.value = timer;

	}





}
