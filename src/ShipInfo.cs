/*
 * Returns the first upgrade in upgradeList whose Type matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipInfo : MonoBehaviour
{


    public List<Upgrade> upgradeList;

    public Upgrade GetUpgrade(UpgradeEnum type)
    {
        foreach (var upgrade in upgradeList)
        {
            if (upgrade.Type == type)
                return upgrade;
        }

        return null;
    }
}
