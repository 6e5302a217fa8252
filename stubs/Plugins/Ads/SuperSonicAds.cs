// Stand-in for the ads wrapper plug-in (ironSource behind JalvoVio.Internal.Ads). No ad network can
// be reached here: reward ads are always ready and report the ad as watched to the end;
// interstitials load at once and show at once. Each call is logged.
using System;
using UnityEngine;

namespace JalvoVio.Internal.Ads
{
    public interface IRewardAd
    {
        bool IsReady { get; }
        void InitializeAndRequest(string adUnitId);
        void ShowRewardAd(string placement, Action<bool> onFinishCallback);
    }

    public class SuperSonicObject : MonoBehaviour, IAdEvents
    {
        private bool interstitialLoaded;

        public void InitSdk(string intersistialId, string bannerId) { Debug.Log("[Ads] init " + intersistialId); }
        public bool IsFullScreenAdLoaded() { return interstitialLoaded; }
        public bool IsBannerLoaded() { return false; }
        public void RequestInterstitial() { interstitialLoaded = true; }
        public void RequestBanner() { }
        public void ShowBannerAd() { }
        public void HideBannerAd() { }
        public void ApplicationQuitRequest() { }
        public void SetConsent(bool isConsentGiven) { Debug.Log("[Ads] consent " + isConsentGiven); }

        public void ShowFullscreenAd()
        {
            Debug.Log("[Ads] interstitial shown");
            interstitialLoaded = false;
            SendMessage("AdsClosedCallback", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class SuperSonicRewardAd : MonoBehaviour, IRewardAd
    {
        public bool IsReady { get; private set; }

        public void InitializeAndRequest(string adUnitId) { IsReady = true; }

        public void ShowRewardAd(string placement, Action<bool> onFinishCallback)
        {
            Debug.Log("[Ads] reward ad shown");
            onFinishCallback(true);
        }
    }
}
