/*
 * Saved state of every ship and which ship is active. The bool constructor builds one default
 * entry per definition on the scene's ShipStoreBuildier and folds in older per-ship PlayerPrefs
 * keys. Lookups by type create missing entries on demand. The active ship's upgrade list can be
 * wrapped in an UpgradeToMultiplierAdapter.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipsInfo
{
    public List<ShipItemInfo> shipItemInfoList;

    private const ShipEnum DEFAULT_SHIP = ShipEnum.FirstShip;
    public ShipEnum activeShip;

    /// <summary>
    /// Leaves shipItemInfoList null and activeShip at its enum default.
    /// </summary>
    public ShipsInfo()
    {
    }

    public ShipsInfo(bool fill)
    {
        ShipStoreBuildier storeBuilder = GameObject.FindObjectOfType<ShipStoreBuildier>();
        List<ShipDefinition> definitionList = storeBuilder.shipDefinitionList;

        shipItemInfoList = new List<ShipItemInfo>();

        // With fill false, the list stays empty and entries appear only through GetShipItemInfo.
        if (fill)
        {
            for(int i = 0; i<definitionList.Count;i++)
            {
                ShipItemInfo info = GetDefaultShipItemInfo(definitionList[i]);
                shipItemInfoList.Add(info);
            }

            keepBackwardCompatibility();
        }
    }

    /// <summary>
    /// A positive int stored under a ship's enum name marks it bought, and the key is then deleted
    /// so it is read only once. An ActiveSkin string equal to the enum name makes that ship active,
    /// and a later match overrides an earlier one.
    /// </summary>
    private void keepBackwardCompatibility()
    {
        foreach(ShipItemInfo item in shipItemInfoList)
        {
            if (PlayerPrefs.GetInt(item.type.ToString(), 0) > 0)
            {
                item.isBought = true;
                PlayerPrefs.DeleteKey(item.type.ToString());
            }

            if (PlayerPrefs.GetString("ActiveSkin", string.Empty) == item.type.ToString())
            {
                activeShip = item.type;
            }


            
            
        }
    }

    public ShipItemInfo GetShipItemInfo(ShipEnum type)
    {
        ShipItemInfo result = shipItemInfoList.Find(x => x.type == type);

        // A missing entry is built from the matching definition and stored, so repeated calls
        // return the same object.
        if (result == null)
        {
            ShipStoreBuildier storeBuilder = GameObject.FindObjectOfType<ShipStoreBuildier>();
            List<ShipDefinition> definitionList = storeBuilder.shipDefinitionList;
            ShipDefinition definition = definitionList.Find(x => x.ShipEnum == type);

            result = GetDefaultShipItemInfo(definition);
            shipItemInfoList.Add(result);
        }

        return result;
    }

    public ShipItemInfo GetActiveShipItemInfo()
    {
        // Returns null when the active ship has no entry; unlike GetShipItemInfo, it creates
        // nothing.
        ShipItemInfo item = shipItemInfoList.Find(x => x.type == activeShip);
   
        return item;
    }

    public UpgradeToMultiplierAdapter GetAdapterFromActiveShip()
    {
        UpgradeToMultiplierAdapter result = new UpgradeToMultiplierAdapter(GetActiveShipItemInfo().upgradeInfoList);
        return result;
    }

    private ShipItemInfo GetDefaultShipItemInfo(ShipDefinition shipDefinition)
    {
        ShipItemInfo info = new ShipItemInfo();
        info.type = shipDefinition.ShipEnum;
        info.isBought = shipDefinition.OwnByDefault ? true : false;
        info.upgradeInfoList = new List<UpgradeInfo>();
        List<Upgrade> upgradeList = shipDefinition.UpgradeList;
        for(int j = 0; j<upgradeList.Count; j++)
        {
            // Each upgrade starts at the level given by its MinValue.
            info.AddUpgrade(upgradeList[j].Type, upgradeList[j].MinValue);
        }
        return info;
    }
}
