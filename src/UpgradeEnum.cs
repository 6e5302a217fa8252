/// <summary>
/// Names four upgrade kinds, with implicit values from Magnet 0 to Coins 3.
/// </summary>
public enum UpgradeEnum
{
    Magnet, Multiplier, Battery, Coins
}
