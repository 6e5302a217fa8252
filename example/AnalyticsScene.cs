using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The analytics objects of the game scene, as the Unity scene holds them: MicroAnalytics with its
    /// EventUploader on one object, the GDPR id reporter, and the user id text of the options screen.
    /// </summary>
    public static class AnalyticsScene
    {
        /// <summary>
        /// Call inside the game scene's building, with the options screen as canvas: the user id text
        /// goes under it. The analytics scripts are internal to the game, so they are named by type,
        /// as a Unity scene file names its scripts.
        /// </summary>
        public static void AddToGameScene(Transform canvas)
        {
            GameObject analytics = Go("MicroAnalytics");
            analytics.AddComponent(GameType("SelbeDor.MicroAnalytics.MicroAnalytics"));
            analytics.AddComponent(GameType("SelbeDor.MicroAnalytics.EventUploader"));
            Go("GDPRIDReporter").AddComponent<GDPRIDReporter>();
            Text("UserIdText", canvas).gameObject.AddComponent<GDPRUserIDText>();
        }

        static Type GameType(string name)
        {
            return typeof(GDPRManager).Assembly.GetType(name, true);
        }
    }
}
