// The remote config and cross-promotion objects of the game scene, as the scene and its prefabs
// hold them: the tag manager prefab (the plugin with its editor values read from the container JSON
// the game ships, src/Resources/GTMContainer.json), its initializer, the GTMTest text, and under the
// main menu the cross-promotion manager with its icon button.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static class RemoteConfigScene
    {
        /// <summary>The exported tag manager container, copied beside the program with the game.</summary>
        public const string ContainerFile = "Resources/GTMContainer.json";

        /// <summary>
        /// Call inside the game scene's UnityHost.Load, with a LevelManager in the scene (CustomAdsManager
        /// wakes with it). Adds GTMInitializer (root), GTMTest (under canvas), CustomAdsManager and
        /// CrossPromoButton (under mainMenu).
        /// </summary>
        public static void AddToGameScene(Transform canvas, Transform mainMenu)
        {
            var gtmPrefab = new GameObject("GoogleTagManager");
            gtmPrefab.AddComponent<GoogleTagManagerPlugin>();
            GoogleTagEditorMode editorMode = gtmPrefab.AddComponent<GoogleTagEditorMode>();
            editorMode.jsonFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, ContainerFile))) { name = "GTMContainer" };
            editorMode.editorValues = new List<GoogleTagEditorMode.Value>();
            gtmPrefab.AddComponent<GTMLoaderJSON>();
            UnityHost.Prefab(gtmPrefab);
            new GameObject("GTMInitializer").AddComponent<GTMInitializer>().GTMPrefab = gtmPrefab;

            var gtmTest = new GameObject("GTMTest", typeof(Text), typeof(GTMTest));
            gtmTest.transform.SetParent(canvas, false);
            gtmTest.GetComponent<GTMTest>().text = gtmTest.GetComponent<Text>();

            var adsManager = new GameObject("CustomAdsManager").AddComponent<CustomAdsManager>();
            adsManager.transform.SetParent(mainMenu, false);
            var button = new GameObject("CrossPromoButton", typeof(Image), typeof(Button), typeof(ButtonCustomAdsManager));
            button.transform.SetParent(mainMenu, false);
            var buttonAds = button.GetComponent<ButtonCustomAdsManager>();
            Set(buttonAds, "customAdsManager", adsManager);
            Set(buttonAds, "iconImage", button.GetComponent<Image>());
            button.GetComponent<Button>().onClick.AddListener(buttonAds.OnButtonClick);
            Set(adsManager, "buttonCustomAdsManager", buttonAds);
        }
    }
}
