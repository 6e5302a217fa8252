/*
 * Fills two summaries when the panel is enabled, one for the local save and one for the
 * conflicting cloud save, and lets the player keep one of them. Each choice passes the decision to
 * the save manager and then invokes the back button's click handlers, so the panel closes through
 * whatever that button already does. The summaries are rebuilt on every enable, so they always
 * reflect the save manager's current data.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CloudSaveConflictManager : MonoBehaviour {

    /// <summary>
    /// Serializable so that each side's six Text references can be assigned in the Inspector.
    /// </summary>
    [Serializable]
    public class SaveConflictInfo
    {
        public Text shipCountText;
        public Text upgradeCountText;
        public Text worldCountText;
        public Text coinCountText;
        public Text dateText;
        public Text timeText;
    }

    public Button backButton;
    public SaveConflictInfo localInfo;
    public SaveConflictInfo cloudInfo;

    public void ChooseCloudSave()
    {
        Singleton<SaveLoadManager>.Instance.ExtortCloudSaveData();
        backButton.onClick.Invoke();
    }

    public void ChooseLocalSave()
    {
        Singleton<SaveLoadManager>.Instance.ExtortLocalSaveData();
        backButton.onClick.Invoke();
    }

    void OnEnable()
    {
        FillSaveInfo(localInfo, Singleton<SaveLoadManager>.Instance.GetLocalSaveData(), true);
        FillSaveInfo(cloudInfo, Singleton<SaveLoadManager>.Instance.GetCloudConflictedSaveData(), false);
    }

    /// <summary>
    /// Upgrades are summed as current levels, and only on bought ships; e.g. two bought ships whose
    /// upgrades sit at levels 3, 2 and 1 show 2 ships and 6 upgrades.
    /// </summary>
    void FillSaveInfo(SaveConflictInfo saveInfo, SaveLoadManager.SaveData saveData, bool isLocal)
    {
        int shipCount = 0;
        int upgradeCount = 0;
        int worldCount = 0;

        // With no save data the texts keep whatever they showed before.
        if (saveData == null)
            return;

        foreach (ShipItemInfo shipItemInfo in saveData.shipsInfo.shipItemInfoList)
        {
            if (shipItemInfo.isBought)
            {
                shipCount++;
                foreach (UpgradeInfo upgradeInfo in shipItemInfo.upgradeInfoList)
                {
                    upgradeCount += upgradeInfo.GetCurrentLevel();
                }
            }
        }

        foreach (WorldItemInfo worldItemInfo in saveData.worldsInfo.worldItemInfoList)
        {
            if (worldItemInfo.isBought)
            {
                worldCount++;
            }
        }

        saveInfo.shipCountText.text = shipCount.ToString();
        saveInfo.upgradeCountText.text = upgradeCount.ToString();
        saveInfo.worldCountText.text = worldCount.ToString();
        saveInfo.coinCountText.text = saveData.coins.ToString();

        // Only the cloud copy shows its stored date and time; the local side gets a fixed label
        // and an empty time.
        if (!isLocal)
        {
            saveInfo.dateText.text = saveData.date;
            saveInfo.timeText.text = saveData.time;
        }
        else
        {
            saveInfo.dateText.text = "ACTUAL";
            saveInfo.timeText.text = string.Empty;
        }
    }
}
