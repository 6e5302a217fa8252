using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world selection screen: it marks each world item bought, selected and affordable.
/// </summary>
public class WorldMenu : MenuScreen
{
    public Button startButton;

    public void RefreshItemStatus()
    {
        foreach (WorldItemInteraction item in GetComponentsInChildren<WorldItemInteraction>(true))
        {
            WorldItemVisual visual = item.GetComponent<WorldItemVisual>();
            if (visual == null)
                continue;
            visual.SetIsBought(GameManager.WorldsInfo.GetWorldItemInfo(item.worldID).isBought);
            visual.SetIsSelected(item.worldID == GameManager.SelectedWorldID);
            visual.SetIsAffordable(item.priceCoins <= GameManager.TotalCredits);
        }
    }
}
