using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The splash scene as the Unity scene holds it: the GDPR manager with its inspector values and
    /// its canvas (the consent holder and the user id text it hides, the default splash). Its Start
    /// loads the scene named "Game" at once. No script here calls DontDestroyOnLoad, so nothing of it
    /// outlives that load: the analytics live in the game scene (AnalyticsScene.AddToGameScene).
    /// </summary>
    public static class SplashScene
    {
        public const string Name = "Splash";

        public static void Build()
        {
            Transform canvas = Ui<Canvas>("Canvas", null).transform;
            canvas.gameObject.AddComponent<CanvasScaler>();
            Image splash = Ui<Image>("DefaultGameSplash", canvas);
            Transform holder = Ui("Holder", Ui("Holder", canvas).transform).transform;
            Text("Message", holder, "We care about your privacy.");
            Text userId = Text("UserId", canvas, "User id:");

            var manager = Go("GDPRManager").AddComponent<GDPRManager>();
            Set(manager, "defaultGameSplash", splash.gameObject);
            Set(manager, "userId", userId);
            Set(manager, "levelName", "Game");
            Button("AcceptButton", holder, manager.OnAcceptClicked);
            Button("PrivacyButton", holder, manager.OnPrivacyClicked);
            Button("TOSButton", holder, manager.OnTOSClicked);
        }
    }
}
