/*
 * Checks that saved progress survives a host restart, that upgrade prices rise by level and are
 * rounded down, and that the multiplier adapter maps an upgrade's level into a value range.
 * Upgrades are built by writing their named fields through Example.Build.Set, so each case
 * controls its exact bounds and base price. Parallel test runs are turned off for the assembly
 * because UnityHost and Prefs are static and shared by every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
    [Fact]
    public void WorldAndShipProgressSurviveARestart()
    {
        string folder = GameTest.NewDataFolder();
        // WorldsInfo(3) makes three worlds, reached below by numbers 1 and 2; world 1 is left
        // unbought to show that an untouched entry reloads as false.
        var worlds = new WorldsInfo(3);
        worlds.GetWorldItemInfo(2).isBought = true;
        worlds.GetWorldItemInfo(2).record = 4321;
        var ship = new ShipItemInfo { type = ShipEnum.ThirdShip, isBought = true, upgradeInfoList = new List<UpgradeInfo>() };
        ship.AddUpgrade(UpgradeEnum.Magnet, 4);
        Prefs.Save("__WorldsInfo", worlds);
        Prefs.Save("ship", ship);
        // A non-ASCII string checks that text keeps its characters through the save and load.
        Prefs.Save("pilot", "Zoë 飞行员");
        // Quitting and then starting on the same folder makes the loads below run in a freshly
        // started host.
        UnityHost.Quit();

        UnityHost.Start(folder);
        WorldsInfo loadedWorlds = Prefs.Load<WorldsInfo>("__WorldsInfo");
        ShipItemInfo loadedShip = Prefs.Load<ShipItemInfo>("ship");

        Assert.Equal(3, loadedWorlds.worldItemInfoList.Count);
        Assert.True(loadedWorlds.GetWorldItemInfo(2).isBought);
        Assert.Equal(4321, loadedWorlds.GetWorldItemInfo(2).record);
        Assert.False(loadedWorlds.GetWorldItemInfo(1).isBought);
        Assert.Equal(ShipEnum.ThirdShip, loadedShip.type);
        Assert.True(loadedShip.isBought);
        Assert.Equal(4, loadedShip.GetUpgradeInfo(UpgradeEnum.Magnet).GetCurrentLevel());
        Assert.Equal("Zoë 飞行员", Prefs.Load<string>("pilot"));
        // A key that was never saved loads as null rather than throwing.
        Assert.Null(Prefs.Load<WorldsInfo>("missing"));
    }

    /// <summary>
    /// The field names passed to Build.Set must match Upgrade's own fields.
    /// </summary>
    static Upgrade NewUpgrade(UpgradeEnum type, int min, int max, int price)
    {
        var upgrade = new Upgrade();
        Example.Build.Set(upgrade, "type", type);
        Example.Build.Set(upgrade, "minValue", min);
        Example.Build.Set(upgrade, "maxValue", max);
        Example.Build.Set(upgrade, "price", price);
        return upgrade;
    }

    /// <summary>
    /// Level min+1 costs the base price and each further level multiplies it by 1.2, rounded down
    /// to two leading digits: 1000 at level 5 is 1000 × 1.2³ = 1728, which becomes 1700; 50 at
    /// level 4 is 72, which becomes 70.
    /// </summary>
    [Theory]
    [InlineData(50, 2, 50)]        // base price at level min+1
    [InlineData(50, 3, 60)]        // times 1.2
    [InlineData(50, 4, 70)]        // 72: two digits, rounded down to the tens
    [InlineData(1000, 5, 1700)]    // 1728: rounded down to two leading digits
    [InlineData(5, 3, 6)]          // one digit: 6.0 truncated
    public void UpgradePriceRisesByLevelAndIsRoundedDown(int price, int level, int expected)
    {
        // With min 1, level 2 is the first level that is bought at the base price.
        Assert.Equal(expected, NewUpgrade(UpgradeEnum.Magnet, 1, 10, price).GetPrice(level));
    }

    [Fact]
    public void MultiplierAdapterInterpolatesByLevelAndGivesTheMinimumForAMissingUpgrade()
    {
        // Battery at value 5 lands a quarter of the way from 1 to 2, a missing Magnet gives the
        // lower bound, and value 40 reaches the upper bound; all are compared to 4 decimal places.
        var adapter = new UpgradeToMultiplierAdapter(new List<UpgradeInfo> { new UpgradeInfo { type = UpgradeEnum.Battery, value = 5 } });

        Assert.Equal(1.25f, adapter.GetValue(UpgradeEnum.Battery, 1f, 2f), 4);
        Assert.Equal(1f, adapter.GetValue(UpgradeEnum.Magnet, 1f, 2f), 4);
        var maxed = new UpgradeToMultiplierAdapter(new List<UpgradeInfo> { new UpgradeInfo { type = UpgradeEnum.Battery, value = 40 } });
        Assert.Equal(2f, maxed.GetValue(UpgradeEnum.Battery, 1f, 2f), 4);
    }
}
