/*
 * Callback contract for in-app product updates and failed purchases, with enums for the reason of
 * an update or failure, the product kind and the currency.
 */
#region InAppEvents
public interface IProductEvents
{
	
	void OnProductUpdated (ProductInfo prodInfo, E_UpdateReason reason);
	void OnPurchaseFailed (ProductInfo prodInfo, E_FailReason reason);
	
	void OnLeveledMaxLevelAchieved ();
	
}
#endregion

public enum E_UpdateReason { BoughtCoins, BoughtMoney, Update, Used }
public enum E_FailReason { NonConsumableAlreadyPurchased, LeveledMax, NoMoney }
public enum E_ProductType { Consumable, NonConsumable, Leveled }
public enum E_Currency { Coins, Money }
