using UnityEngine;

/// <summary>
/// An item of the shop. How many the player holds is kept in PlayerPrefs under its id.
/// </summary>
public abstract class ShopItem : MonoBehaviour
{
    public string itemID;
    public bool ownByDefault;
    public bool isConsumable;
    public bool activeByDeafult;

    public int Count
    {
        get { return PlayerPrefs.GetInt(itemID, 0); }
        set { PlayerPrefs.SetInt(itemID, value); }
    }

    public abstract void Apply();

    public void RemoveFromInventory()
    {
        PlayerPrefs.DeleteKey(itemID);
    }
}
