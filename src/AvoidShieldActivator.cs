/*
 * Holds inspector references to the shield, avoider and pickup magnet objects.
 */
using UnityEngine;

public class AvoidShieldActivator : MonoBehaviour
{
    public GameObject shields;
    public GameObject avoiders;
    public GameObject pickupMagnet;

}
