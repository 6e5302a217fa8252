/*
 * Each time the object is enabled, it writes the stored user ID into its Text component.
 */
using SelbeDor.MicroAnalytics;
using UnityEngine;
using UnityEngine.UI;

public class GDPRUserIDText : MonoBehaviour
{
    void OnEnable()
    {
        var text = GetComponent<Text>();
        text.text = "User id: " + GDPRManager.GDPRUserID;
    }
}
