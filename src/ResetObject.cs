/*
 * Restores the object's transform to its values from Awake whenever it is enabled, per the three
 * flags.
 */
using UnityEngine;

// Attach this script to an object, e.g. nature
// Disable and enable the object to reset to default

public class ResetObject : MonoBehaviour
{
	private Vector3 defaultPosition;
	
	private Quaternion defaultRotation; 
	
	private Vector3 defaultScale;
	
	[SerializeField]
	private bool resetPosition;
	
	[SerializeField]
	private bool resetRotation; 
	
	[SerializeField]
	private bool resetScale;

    // Use this for initialization
    void Awake()
    {
        // Position and rotation are stored in world space, scale in local space, matching how
        // OnEnable writes them back.
        defaultPosition = this.transform.position;
	    
	    defaultRotation = this.transform.rotation;
	    
	    defaultScale = this.transform.localScale;
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the first enable writes back the same values.
    /// </summary>
    void OnEnable ()
	{
        // Reset the position
        if (resetPosition)
        {
            transform.position = defaultPosition;
        }
        
        // Reset the rotation
        if (resetRotation)
        {
            transform.rotation = defaultRotation;
        }
        
        // Reset the scale
        if (resetScale)
        {
            transform.localScale = defaultScale;
        }
	}
}
