/// <summary>
/// The names are written into saves and the old per-ship PlayerPrefs keys, and the value is the
/// store carousel's index: both must stay as they are.
/// </summary>
public enum ShipEnum
{
    Classic_Ship, FirstShip, SecondShip, ThirdShip, FourthShip, Ship_05, Ship_06, Ship_07, Ship_08
}
