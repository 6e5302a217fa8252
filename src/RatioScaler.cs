/*
 * Holds a target RectTransform and two aspect-ratio scales. GetScaleFactor runs CalculateFactor
 * before it returns the stored ratioFactor.
 */
using UnityEngine;

public class RatioScaler : MonoBehaviour {

	public RectTransform target;

	public float scale16_9;
	public float scale4_3;

	float ratioFactor;

	void Start () {
	}

	public float GetScaleFactor()
	{
		CalculateFactor();
		return ratioFactor;
	}

	void CalculateFactor()
	{
	}
}
