/*
 * Shows one ship upgrade's store state: the bought level on a progress bar, the next level's price
 * or a max-level label, and an active or gray plus icon. Refresh reads the level from
 * GameManager.ShipsInfo and the price and state from the owner's ShipStoreManager, so SetOwner
 * must be called first. Each time the object is enabled, the name text is refilled from the
 * definition container in the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStoreVisual : MonoBehaviour
{
    private ShipStoreVisual shipStoreVisualOwner;

    public UpgradeEnum upgradeEnum;

    [Header("References")] public ProgressBar progressBar;
    public Text priceText;
    public Image plusImage;

    public Sprite plusActiveSprite;
    public Sprite plusGraySprite;
    public Image iconImage;
    public Text nameText;
    public UpgradeDefinitionContainer upgradeDefinitionContainer;

    public void Refresh()
    {
        var shipManager = shipStoreVisualOwner.GetShipStoreManager();
        int level = GameManager.ShipsInfo.GetShipItemInfo(shipStoreVisualOwner.shipEnum).
            GetUpgradeInfo(upgradeEnum).value;
        progressBar.SetBought(level);

        // The price is for level + 1, the level the player would buy next. At max level, the fixed
        // label is shown in its place.
        int nextLevelPrice = shipManager.GetPrice(shipStoreVisualOwner.shipEnum, upgradeEnum, level + 1);
        priceText.text = shipManager.HasMaxLevel(shipStoreVisualOwner.shipEnum, upgradeEnum) ?
            "最大" :
            nextLevelPrice.ToString();

        plusImage.sprite = shipManager.IsUpgradeable(shipStoreVisualOwner.shipEnum, upgradeEnum) ?
            plusActiveSprite : plusGraySprite;
    }

    //language
    private void OnEnable()
    {
        upgradeLanguage();
    }

    private void upgradeLanguage()
    {
        UpgradeDefinition upgradeDefinition = GetUpgradeDefinition(upgradeEnum);
        nameText.text = upgradeDefinition.Name;
    }

    /// <summary> Returns information about certain upgrade </summary>
    public UpgradeDefinition GetUpgradeDefinition(UpgradeEnum upgradeEnum)
    {
        return upgradeDefinitionContainer.GetUpgradeDefinition(upgradeEnum);
    }

    /// <summary> Sets the owner ShipStorageVisual component state </summary>
    public void SetOwner(ShipStoreVisual shipStoreVisualOwner)
    {
        this.shipStoreVisualOwner = shipStoreVisualOwner;
    }

    public void SetProgressBar(int min, int max)
    {
        progressBar.SetMinMax(min, max);
    }
}
