using System.Linq;
using UnityEngine;

/// <summary>
/// What the player owns of the game's products: the coins, which are the player's one balance
/// (GameManager.TotalCredits), and the items bought from the store, whose count is kept in
/// PlayerPrefs under the item's name, as ShopItem.Count reads it.
/// </summary>
public class ProductManager : MonoBehaviour
{
	private static ProductManager s_instance;

	public ProductModel.Item[] m_consumable;

	public ProductModel.Item[] m_nonConsumable;

	public static ProductManager instance
	{
		get
		{
			// Found on first use, so callers need not wait for this object's Awake.
			if (s_instance == null)
				s_instance = FindObjectOfType<ProductManager>();
			return s_instance;
		}
	}

	public int Coins
	{
		get { return GameManager.TotalCredits; }
		set { GameManager.TotalCredits = value; }
	}

	/// <summary>
	/// Grants an item paid for (or restored): a consumable adds the amount, a non-consumable is owned
	/// once, however often it is restored.
	/// </summary>
	public void PurchasedFromStore(string name, int amount)
	{
		if (m_nonConsumable.Any(v => v.name.Equals(name)))
			PlayerPrefs.SetInt(name, 1);
		else
			PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + amount);
	}
}
