/*
 * Saved state of one ship: its enum, whether it is bought, and a list of upgrade levels.
 * UpgradeInfo pairs one upgrade type with its level, which LevelUp raises by one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipItemInfo
{
    public ShipEnum type;
    public bool isBought;

    public List<UpgradeInfo> upgradeInfoList;

    /// <summary>
    /// When no entry exists, this returns a fresh level-1 UpgradeInfo that is never added to the
    /// list, so leveling it up stores nothing. HasUpgrade tells the two cases apart.
    /// </summary>
    public UpgradeInfo GetUpgradeInfo(UpgradeEnum type)
    {
        UpgradeInfo item = upgradeInfoList.Find(x => x.type == type);

        if (item == null)
        {
            item = createUpgradeInfo(type);
        }
        return item;
    }

    public bool HasUpgrade(UpgradeEnum type)
    {
        UpgradeInfo item = upgradeInfoList.Find(x => x.type == type);

        if (item != null)
        {
            return true;
        }

        return false;
    }

    private UpgradeInfo createUpgradeInfo(UpgradeEnum type)
    {
        UpgradeInfo result = new UpgradeInfo();
        result.type = type;
        //important - value 1 => first lvl
        result.value = 1;
        return result;
    }

    /// <summary>
    /// Appends without checking for an existing entry. If duplicates exist, the Find calls above
    /// see only the first.
    /// </summary>
    public void AddUpgrade(UpgradeEnum type, int currentLevel)
    {
        UpgradeInfo result = new UpgradeInfo();
        result.type = type;
        result.value = currentLevel;
        upgradeInfoList.Add(result);
    }



}

public class UpgradeInfo
{
    public UpgradeEnum type;
	public int value;

	public void LevelUp()
	{
        value++;
	}

	public int GetCurrentLevel()
	{
		return value;
	}
}
