using UnityEngine;
using UnityEngine.UI;

namespace CustomUi
{
    /// <summary>
    /// The ship store screen: it shows the player's credits and the status of its shop items.
    /// </summary>
    public class ShipStoreMenu : MenuScreen
    {
        public Text creditsText;

        public void RefreshItemStatus()
        {
            creditsText.text = GameManager.TotalCredits.ToString();
            foreach (ShopMenuItem item in GetComponentsInChildren<ShopMenuItem>())
                item.UpdateStatus();
        }
    }
}
