/*
 * Shows a debug readout that is rewritten once a second. It lists the plugin's online state, a
 * fixed set of remote configuration values, the experiment id stored in PlayerPrefs and three
 * data-layer values. The coroutine loops without end until Unity stops it, which happens when the
 * GameObject is deactivated or destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GTMTest : MonoBehaviour {

    public Text text;

	void Start ()
    {
        // Both the component and its GameObject are forced on, so the readout shows even if it was
        // hidden in the scene.
        text.enabled = true;
        text.gameObject.SetActive(true);

        StartCoroutine(RefreshText());
    }

    IEnumerator RefreshText()
    {
        while (true)
        {
            // Cleared first so each pass rebuilds the whole text instead of appending to the last
            // one.
            text.text = string.Empty;
            // Online is reported as the inverse of IsDefault.
            text.text += "\n isOnline: " + !Singleton<GoogleTagManagerPlugin>.Instance.IsDefault();
            text.text += "\n coinAmmountPerSection: " + Singleton<GoogleTagManagerPlugin>.Instance.GetString("coinAmmountPerSection", false);
            text.text += "\n interstitialFromInstallTime: " + Singleton<GoogleTagManagerPlugin>.Instance.GetString("interstitialFromInstallTime", false);
            text.text += "\n freeGiftMinApplyTime: " + Singleton<GoogleTagManagerPlugin>.Instance.GetString("freeGiftMinApplyTime", false);
            text.text += "\n videoGiftMaxApplyTime: " + Singleton<GoogleTagManagerPlugin>.Instance.GetString("videoGiftMaxApplyTime", false);
            text.text += "\n ShipPrice-FourthShip: " + Singleton<GoogleTagManagerPlugin>.Instance.GetString("ShipPrice-FourthShip", false);
            text.text += "\n GTM_EXP_ID: " + PlayerPrefs.GetString("GTM_EXP_ID");
            text.text += "\n dataLayer - expID: " + Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("expID");
            text.text += "\n dataLayer - newPlayer: " + Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("IsNewPlayer");
            text.text += "\n dataLayer - neverHadExp: " + Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("NeverHadExp");

            yield return new WaitForSeconds(1);
        }
    }

    void Update()
    {
    }

    void OnApplicationQuit()
    {
    }
}
