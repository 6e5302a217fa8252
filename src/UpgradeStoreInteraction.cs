/*
 * Handles the buy and info buttons for one upgrade of one ship in the store and forwards both to
 * ShipStoreManager. The ship comes from the ShipStoreVisual passed to SetOwner, so SetOwner must
 * run before a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStoreInteraction : MonoBehaviour
{
    private ShipStoreManager shipStoreManager;
    private ShipStoreVisual shipStoreVisualOwner;
    public UpgradeEnum upgradeEnum;

    void Start()
    {
        shipStoreManager = Singleton<ShipStoreManager>.Instance;
    }

    public void BuyUpgradeWithCoins()
    {
        // In the AD game type, an ad call through an Android Java class runs before the purchase.
        // Its kind comes from the stored PHONE value and defaults to native.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            string type = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                type = "native";
            }

            if (PlayerPrefs.GetString("PHONE") == "VIVO")
            {
                type = "interstitial";
            }
            //call ads
            AndroidJavaClass adsClass = new AndroidJavaClass("edu.Ka");
            adsClass.CallStatic("showKds", type, 6);
        }

        // The manager may still be null if Start has not run or the singleton was missing, so it
        // is looked up in the scene instead.
        if (shipStoreManager == null)
        {
            shipStoreManager = FindObjectOfType<ShipStoreManager>();
        }

        shipStoreManager.TryBuyUpgrade(shipStoreVisualOwner.shipEnum, upgradeEnum);
    }

    public void InfoPopUp()
    {
        if (shipStoreManager == null)
        {
            shipStoreManager = FindObjectOfType<ShipStoreManager>();
        }

        shipStoreManager.OnUpgradeInfoButtonClick(upgradeEnum);
    }
    public void SetOwner(ShipStoreVisual shipStoreVisualOwner)
    {
        this.shipStoreVisualOwner = shipStoreVisualOwner;
    }
}
