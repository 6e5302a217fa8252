/*
 * Runs the ship store, buying ships and upgrades with GameManager.TotalCredits and saving the
 * results through GameManager. Prices and max levels come from the builder's ShipDefinition list,
 * while bought flags and current levels come from GameManager.ShipsInfo. Awake caches child
 * components, and Start collects the ship visuals, refreshes them and marks the store initialized.
 * Update then refreshes the store and the start button every frame. IsAnythingNewAffordable and
 * two string lists remember which affordable items were already noticed, so leaving the shop turns
 * the current candidates into ignored ones.
 */
using CustomUi;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipStoreManager : Singleton<ShipStoreManager>
{
    public UpgradeInfoScreen upgradeInfoScreen;
    private ShipStoreBuildier shipStoreBuildier;
    private List<ShipDefinition> shipsDefinitionList;
    private ShipStoreVisual[] shipStoreVisualArray;
    private RoundedScroll roundedScroll;
    private ShipStoreMenu shipStoreMenu;
    private bool isInitialized;
    private ScrollAreaManager scrollAreaManager;
    [HideInInspector]
    public GameObject activeStartButton;
    public GameObject inactiveStartButton;
    /// <summary>
    /// Keys of items that were already affordable when the shop was last left. An upgrade key is
    /// ship type + upgrade type + level, and a ship key is the ship type alone.
    /// </summary>
    private List<string> ignoreWhileCheckAffordable;
    /// <summary>
    /// Keys found affordable and not ignored by the latest IsAnythingNewAffordable call;
    /// addObjectsToIgnoreList moves them into the ignore list.
    /// </summary>
    private List<string> conditionIfCheckAfforable;

    private void Awake()
    {
        base.Awake();
        shipStoreMenu = GetComponent<ShipStoreMenu>();
        shipStoreBuildier = gameObject.GetComponentInChildren<ShipStoreBuildier>();
        // Shares the builder's list, so every lookup in this class sees the builder's definitions;
        // it must be set here, before Start refreshes.
        shipsDefinitionList = shipStoreBuildier.shipDefinitionList;
        roundedScroll = gameObject.GetComponentInChildren<RoundedScroll>();
        scrollAreaManager = gameObject.GetComponentInChildren<ScrollAreaManager>();
        ignoreWhileCheckAffordable = new List<string>();
        conditionIfCheckAfforable = new List<string>();
    }

    private void Start()
    {
        // Gathered once, so only visuals present among the children when Start runs are refreshed
        // later.
        shipStoreVisualArray = gameObject.GetComponentsInChildren<ShipStoreVisual>();
        selfRefresh();
        isInitialized = true;
        GameManager.SaveShipsInfo();
        // Replaces any inspector value with the screen registered in the menu system.
        upgradeInfoScreen = GameManager.MenuSystem.GetScreen("UpgradeInfoScreen") as UpgradeInfoScreen;
    }

    private void OnEnable()
    {
        // On the first enable OnEnable runs before Start, so only the affordable set is computed
        // then; refresh and the achievement check wait for isInitialized.
        IsAnythingNewAffordable();
        if (isInitialized)
        {
            selfRefresh();
            CheckMaxUpgradedAchievement();
        }
    }

    public int GetShipsQuantity()
    {
        return shipStoreBuildier.GetShipsAmount();
    }

    /// <summary>
    /// Returns the model of the first definition with a matching type, or null when none matches.
    /// </summary>
    public GameObject GetShipModel(ShipEnum type)
    {
        foreach (ShipDefinition shipDefinition in shipsDefinitionList)
        {
            if (shipDefinition.ShipEnum == type)
            {
                return shipDefinition.ShipModel;
            }
        }
        return null;
    }

    /// <summary>
    /// IsUpgradeable already rejects unbought, maxed or unaffordable upgrades, and the level check
    /// below repeats the max test against the saved level. On success credits are deducted, the
    /// level rises, data is saved and the visuals refresh, in that order.
    /// </summary>
    public bool TryBuyUpgrade(ShipEnum type, UpgradeEnum upgradeType)
    {
        if (!IsUpgradeable(type, upgradeType))
        {
            return false;
        }

        ShipDefinition shipDefinition = shipsDefinitionList.Find(x => x.ShipEnum == type);
        Upgrade upgrade = shipDefinition.GetUpgrade(upgradeType);
        if (upgrade == null)
        {
            Debug.LogWarning("ShipType :" + type + " doesnt have :" + upgradeType + " upgrade!");
            return false;
        }

        //GetSavedData
        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(type);
        UpgradeInfo upgradeInfo = shipItemInfo.GetUpgradeInfo(upgradeType);
        int currentLevel = upgradeInfo.GetCurrentLevel();
        int maxLevel = upgrade.MaxValue;
        if (currentLevel < maxLevel)
        {
            // Charges for the next level: at level 2 of 5 the price of level 3 is taken.
            int price = upgrade.GetPrice(currentLevel + 1);
            if (isAffordable(price))
            {
                buyFor(price);
                upgradeInfo.LevelUp();
                GameManager.SaveShipsInfo();
                selfRefresh();
                return true;
            }
        }
        return false;
    }

    private void CheckMaxUpgradedAchievement()
    {
        foreach (ShipDefinition shipDef in shipsDefinitionList)
        {
            // The classic ship never counts toward the achievement.
            if (shipDef.ShipEnum == ShipEnum.Classic_Ship)
            {
                continue;
            }

            MaxUpgradedAchievement(GameManager.ShipsInfo.GetShipItemInfo(shipDef.ShipEnum));
        }
    }

    /// <summary>
    /// Unlocks the achievement when every saved upgrade of the ship is at its max; a ship with an
    /// empty upgrade list also unlocks it.
    /// </summary>
    private void MaxUpgradedAchievement(ShipItemInfo shipItemInfo)
    {
        bool allUpgradesMaxed = true;
        foreach (UpgradeInfo upgradeInfo in shipItemInfo.upgradeInfoList)
        {
            allUpgradesMaxed = allUpgradesMaxed && HasMaxLevel(shipItemInfo.type, upgradeInfo.type);
        }

        if (allUpgradesMaxed)
        {
            Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_upgrade_frenzy);
        }
    }

    /// <summary>
    /// The level is the target level, so callers pass current level + 1 to price the next purchase.
    /// </summary>
    public int GetPrice(ShipEnum shipType, UpgradeEnum upgradeType, int level)
    {
        ShipDefinition shipDefinition = shipsDefinitionList.Find(x => x.ShipEnum == shipType);
        Upgrade upgrade = shipDefinition.GetUpgrade(upgradeType);

        int price = upgrade.GetPrice(level);
        return price;
    }

    /// <summary>
    /// Only an unbought ship can be bought; it returns false when it is already owned or costs more
    /// than the credits held.
    /// </summary>
    public bool TryBuyShip(ShipEnum type)
    {
        ShipDefinition shipDefinition = shipsDefinitionList.Find(x => x.ShipEnum == type);  
        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(type);
        if (shipItemInfo.isBought == false)
        {
            int Price = shipDefinition.Price;
            if (isAffordable(Price))
            {
                buyFor(Price);
                shipItemInfo.isBought = true;
                GameManager.SaveShipsInfo();
                selfRefresh();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves for world selection only when the ship is bought and is the item closest to the
    /// scroll center.
    /// </summary>
    public void TryGoToWorldScreen(ShipEnum shipEnum)
    {
        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(shipEnum);
        ShipStoreInteraction centerItem = roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>();
        if (shipItemInfo.isBought && centerItem.shipEnum == shipEnum)
        {
            OnShopExit();
            GameManager.OnShowWorldSelectionPressedStatic();
        }
    }

    /// <summary>
    /// Menu item status is refreshed first, then every collected ship visual.
    /// </summary>
    private void selfRefresh()
    {
        shipStoreMenu.RefreshItemStatus();
        refreshShipVisualObjects();
    }

    private void Update()
    {
        selfRefresh();
        SetStartButton();
    }

    private void SetStartButton()
    {
        // Reads the centered visual's cached bought flag, which Update's selfRefresh has just
        // renewed.
        bool active = roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreVisual>().GetIsBought();
        activeStartButton.SetActive(active);
        inactiveStartButton.SetActive(!active);
    }

    private void refreshShipVisualObjects()
    {
        foreach (ShipStoreVisual shipStoreVisual in shipStoreVisualArray)
        {
            shipStoreVisual.Refresh();
        }
    }

    /// <summary>
    /// Does no balance check; callers test isAffordable first.
    /// </summary>
    private void buyFor(int price)
    {
        GameManager.TotalCredits -= price;
    }

    private bool isAffordable(int price)
    {
        // An exact balance is enough: a price of 100 with 100 credits is affordable and leaves 0.
        return price <= GameManager.TotalCredits;
    }

    public bool IsShipAffordable(ShipEnum type)
    {
        ShipDefinition shipDefinition = shipsDefinitionList.Find(x => x.ShipEnum == type);
        int price = shipDefinition.Price;
        return isAffordable(price);
    }

    /// <summary>
    /// Saves first, then turns the current candidates into ignored keys, then recomputes so only
    /// items that are newly affordable stay as candidates, and finally saves all data.
    /// </summary>
    public void OnShopExit()
    {
        GameManager.SaveShipsInfo();
        addObjectsToIgnoreList();
        IsAnythingNewAffordable();
        Singleton<SaveLoadManager>.Instance.PrepareDataAndSave();
    }

    public void OnShopExitConfirmed()
    {
        // The active ship changes only if the centered ship is bought; otherwise the previous one
        // stays active.
        var centerItem = roundedScroll.GetClosestCenterItem();
        ShipEnum shipChosen = centerItem.GetComponent<ShipStoreVisual>().shipEnum;
        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(shipChosen);
        if (shipItemInfo.isBought)
        {
            GameManager.ShipsInfo.activeShip = shipChosen;
        }

        OnShopExit();
    }

    public bool HasMaxLevel(ShipEnum shipType, UpgradeEnum upgradeType)
    {
        ShipDefinition shipDefinition = shipsDefinitionList.Find(x => x.ShipEnum == shipType);
        Upgrade upgrade = shipDefinition.GetUpgrade(upgradeType);
        int maxLevel = upgrade.MaxValue;

        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(shipType);
        UpgradeInfo upgradeInfo = shipItemInfo.GetUpgradeInfo(upgradeType);
        int currentLevel = upgradeInfo.GetCurrentLevel();
        // A level at or above the max counts as maxed.
        return maxLevel <= currentLevel;
    }

    public bool IsUpgradeable(ShipEnum shipType, UpgradeEnum upgradeType)
    {
        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(shipType);
        bool bought = shipItemInfo.isBought;
        int value = shipItemInfo.GetUpgradeInfo(upgradeType).value;
        bool maxLevel = HasMaxLevel(shipType, upgradeType);
        // Prices the level after the saved value; the result is true only for a bought ship whose
        // upgrade is not maxed and whose next level is affordable.
        int price = GetPrice(shipType, upgradeType, value + 1);

        return bought && !maxLevel && isAffordable(price);
    }

    /// <summary>
    /// Checks the upgrades of the active ship and every unbought ship, skipping ignored keys and
    /// recording each affordable one as a candidate. Example: ship X with upgrade Y at level 2
    /// gives key "XY2". Once that key is ignored, levelling to 3 makes the key "XY3", so the
    /// upgrade can be reported again.
    /// </summary>
    public bool IsAnythingNewAffordable()
    {
        conditionIfCheckAfforable.Clear();
        bool isUpgradeable = false;
        bool isShipBoughtable = false;

        ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetActiveShipItemInfo();
        List<UpgradeInfo> upgradeInfoList = shipItemInfo.upgradeInfoList;
        foreach (UpgradeInfo upgradeInfo in upgradeInfoList)
        {
            string ignoreItem = shipItemInfo.type.ToString() + upgradeInfo.type.ToString() + upgradeInfo.value.ToString();
            if (!ignoreWhileCheckAffordable.Contains(ignoreItem))
            {
                bool newlyUpgradeable = IsUpgradeable(shipItemInfo.type, upgradeInfo.type);
                isUpgradeable = isUpgradeable || newlyUpgradeable;
                if (newlyUpgradeable)
                {
                    conditionIfCheckAfforable.Add(ignoreItem);
                }
            }
        }

        foreach (ShipDefinition shipDefinition in shipsDefinitionList)
        {
            ShipItemInfo newShipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(shipDefinition.ShipEnum);
            if (!newShipItemInfo.isBought)
            {
                int Price = shipDefinition.Price;

                // Ship keys have no level, so an ignored ship is never reported again.
                string ignoreItem = newShipItemInfo.type.ToString();
                if (!ignoreWhileCheckAffordable.Contains(ignoreItem))
                {
                    bool newlyAffordable = isAffordable(Price);
                    isShipBoughtable = isShipBoughtable || newlyAffordable;
                    if (newlyAffordable)
                    {
                        conditionIfCheckAfforable.Add(ignoreItem);
                    }
                }
            }
        }

        return isShipBoughtable || isUpgradeable;
    }

    private void addObjectsToIgnoreList()
    {
        foreach (string item in conditionIfCheckAfforable)
        {
            ignoreWhileCheckAffordable.Add(item);
        }
        conditionIfCheckAfforable.Clear();
    }

    /// <summary>
    /// Shows the upgrade's info over a 0.2 second transition and disables the scroll area until
    /// OnUpgradeInfoScreenClick hides the screen and enables the scroll area again.
    /// </summary>
    public void OnUpgradeInfoButtonClick(UpgradeEnum type)
    {
        UpgradeDefinition upgradeDefinition = shipStoreBuildier.GetUpgradeDefinition(type);
        upgradeInfoScreen.SetValues(upgradeDefinition);
        upgradeInfoScreen.Show(0.2f, MenuScreen.TransitionDirection.Forward);
        scrollAreaManager.SetEnabled(false);
    }

    public void OnUpgradeInfoScreenClick()
    {
        upgradeInfoScreen.Hide(0.2f, MenuScreen.TransitionDirection.Back);
        scrollAreaManager.SetEnabled(true);
    }

    public void AddNewShips()
    {
        // Uses the first ShipStoreBuildier found in the scene rather than the cached child
        // builder, and fetches each ship's saved info from GameManager.ShipsInfo.
        var shipBuilder = FindObjectOfType<ShipStoreBuildier>();
        var shipDefinitions = shipBuilder.shipDefinitionList;
        foreach (ShipDefinition shipDefinition in shipDefinitions)
        {
            var shipEnum = shipDefinition.ShipEnum;
            var shipItemInfoFromList = GameManager.ShipsInfo.GetShipItemInfo(shipEnum);
        }
    }
}
