/*
 * Click handlers for one ship item: buying with coins, hit-testing the item's button for
 * RoundedScroll's snap target, and locking the scroll.
 */
using UnityEngine;

public class ShipStoreInteraction : MonoBehaviour
{
	public ShipEnum shipEnum;
	public RectTransform button;

    private ScrollAreaManager scrollAreaManager;

    private ShipStoreManager shipStoreManager;

    private void Awake()
    {
        shipStoreManager = FindObjectOfType<ShipStoreManager>();
        scrollAreaManager = FindObjectOfType<ScrollAreaManager>();
    }

    public void BuyWithCoins()
    {
        // When the saved GAMETYPE string is AD, an ad type is picked from the saved PHONE string,
        // defaulting to native, and passed with 13 to a static Java method through
        // AndroidJavaClass.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            string adType = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adType = "native";
            }
            if (PlayerPrefs.GetString("PHONE") == "VIVO")
            {
                adType = "interstitial";
            }
            AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
            jc.CallStatic("showKds", new object[] { adType, 13 });

        }

        // The premium shop opens only when the purchase fails and PadCount is 0.
        if (!shipStoreManager.TryBuyShip(this.shipEnum) && GameManager.PadC.PadCount() == 0)
        {
            GameManager.OnShowPremiumShopStatic();
        }
    }

	public void WorldSelectScreen()
	{

	}

	public bool IsIntersecting(Vector2 position)
	{
		// Searches for a Canvas on every call and uses the Camera on whichever one is found.
		Camera cameraUI = FindObjectOfType<Canvas>().GetComponent<Camera>();
		
		return RectTransformUtility.RectangleContainsScreenPoint(button, position, cameraUI);
	}

	public void LockScroll(bool value)
	{
		// Locking disables the ScrollAreaManager component, and unlocking enables it again.
		scrollAreaManager.enabled = !value;
	}
}
