/*
 * Shifts a UI element once at start by an offset blended between values set for 16:9 and 4:3
 * screens, based on the current height-to-width ratio.
 */
using UnityEngine;

public class RatioMover : MonoBehaviour
{
	
	private RectTransform target;
	
	public Vector2 offset16_9;
	
	public Vector2 offset4_3;
		
	private float ratioFactor;
	
	// Use this for initialization
	void Start ()
	{
		// Get the RectTransform
		target = GetComponent<RectTransform>(); 
		CalculateFactor();
		
		// Apply for the first time
        Vector2 offset = Vector2.Lerp(offset16_9, offset4_3, ratioFactor);
		// Vector2.Lerp clamps the factor to 0..1, so ratios outside the two cases use the nearer
		// offset.
		target.localPosition += (Vector3)offset;

	}

    public float GetScaleFactor()
    {
        CalculateFactor();

        return ratioFactor;
    }

	/// <summary>
	/// Maps 0.5625 to 0 and 0.75 to 1, e.g. 0.65625 gives 0.09375/0.1875 = 0.5; unclamped, as
	/// GetScaleFactor returns it.
	/// </summary>
	void CalculateFactor () 
	{
		// Get the constant 16:9 ratio
		float ratio16_9 = 0.5625f;
		
		// Get the constant 4:3 ratio
		float ratio4_3 = 0.75f;
		
		// Get the current ratio
		float screenRatio = (float)Screen.height/(float)Screen.width;
		
		// Get the max difference between the 16:9 and 4:3 
		float diffMax = ratio4_3 - ratio16_9;
		
		// Calculate the current difference between the current ratio and the 16:9
		float diff = screenRatio - ratio16_9;
		
		// Calculate how much current difference is from 100%
		ratioFactor = diff/diffMax;
    }
}
