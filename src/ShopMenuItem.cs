using UnityEngine;

/// <summary>
/// A shop item's entry in a store screen: it marks whether the item is owned.
/// </summary>
public class ShopMenuItem : MonoBehaviour
{
    public ShopItem item;
    public GameObject isOwned;
    public GameObject isActive;

    protected virtual void Awake()
    {
        if (item == null)
            item = GetComponent<ShopItem>();
    }

    public virtual void UpdateStatus()
    {
        isOwned.SetActive(item.Count > 0);
        isActive.SetActive(false);
    }
}
