/*
 * The first time Start runs with no stored user ID, it creates one and logs a single analytics
 * event carrying it, so the event is sent once, when the ID is generated.
 */
using SelbeDor.MicroAnalytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GDPRIDReporter : MonoBehaviour
{
    void Start()
    {
        if (string.IsNullOrEmpty(GDPRManager.GDPRUserID))
        {
            GDPRManager.GenerateGDPRUserID();

            string eventType = "Other:";
            string category = "GDPR:";
            string eventId = "UserID";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("UserID", GDPRManager.GDPRUserID);

            MicroAnalytics.LogEvent(eventType, category, eventId, parameters);
        }
    }
}
