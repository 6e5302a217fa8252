using System.Linq;
using UnityEngine;

/// <summary>
/// A ship offered as a shop item: using it makes it the active ship.
/// </summary>
public class ShipSkin : ShopItem
{
    public ShipEnum ship;

    public override void Apply()
    {
        OnActivated();
    }

    public void OnActivated()
    {
        GameManager.ShipsInfo.activeShip = ship;
    }

    public bool IsActiveSkin()
    {
        return GameManager.ShipsInfo.activeShip == ship;
    }

    public bool IsAnyActivSkin()
    {
        return FindObjectsOfType<ShipSkin>().Any(x => x.IsActiveSkin());
    }
}
