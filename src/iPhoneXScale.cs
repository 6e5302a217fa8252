/*
 * Sets local scale to the serialized value in Awake when CommonMethods.IsiPhoneX returns true.
 */
using UnityEngine;

public class iPhoneXScale : MonoBehaviour
{
    public Vector3 scale;

    void Awake()
    {
        if (CommonMethods.IsiPhoneX())
            transform.localScale = scale;
    }
}
