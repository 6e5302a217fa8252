/// <summary>
/// A product as the store sells it: the game's name for it, the store's id (SKU) and how much one
/// purchase gives, coins for a coin pack or items for a product of ProductManager.
/// </summary>
[System.Serializable]
public class StoreItem
{
	public string name;

	public string storeId;

	public int amount;
}
