/*
 * Coin shop screen that shows the player's balance from GameManager.TotalCredits and the coin
 * amounts of four packs. It opens an error, success or cancel popup when ProductStoreManager
 * raises its events. Refresh rewrites only the balance text; it runs on enable, after each popup
 * and when a restore finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumShop : MonoBehaviour
{
	/// <summary>
	/// A purchase's or restore's result from storeManager opens its popup and shows the balance.
	/// Pack labels are read from productDatabase once. Later changes to the amounts are not shown
	/// until the object is recreated.
	/// </summary>
	private void Awake()
	{
		this.storeManager.OnPurchaseSuccessfulEvent += info => this.ShopPopup(PremiumShop.PremiumShopPopups.Successful);
		this.storeManager.OnPurchaseCancelledEvent += message => this.ShopPopup(PremiumShop.PremiumShopPopups.Cancel);
		// A failed restore shows the error popup, while a finished restore only refreshes the
		// balance, with no popup.
		this.storeManager.OnRestoreTransactionsFailedEvent += error => this.ShopPopup(PremiumShop.PremiumShopPopups.Error);
		this.storeManager.OnRestoreTransactionsFinishedEvent += this.Refresh;
		this.littlePackText.text = this.productDatabase.getCoinsAmount(ProductDatabase.CoinsPackagesEnum.Coins_Pack_1).ToString();
		this.mediumPackText.text = this.productDatabase.getCoinsAmount(ProductDatabase.CoinsPackagesEnum.Coins_Pack_2).ToString();
		this.bigPackText.text = this.productDatabase.getCoinsAmount(ProductDatabase.CoinsPackagesEnum.Coins_Pack_3).ToString();
		this.megaPackText.text = this.productDatabase.getCoinsAmount(ProductDatabase.CoinsPackagesEnum.Coins_Pack_4).ToString();
	}

	public void OnEnable()
	{
		this.Refresh();
	}

	public void ShopPopup(PremiumShop.PremiumShopPopups type)
	{
		// Each type activates only its own popup, and the balance is refreshed for every type.
		switch (type)
		{
		case PremiumShop.PremiumShopPopups.Error:
			this.errorPopup.SetActive(true);
			break;
		case PremiumShop.PremiumShopPopups.Successful:
			this.successfulPopup.SetActive(true);
			break;
		case PremiumShop.PremiumShopPopups.Cancel:
			this.cancelPopup.SetActive(true);
			break;
		}
		this.Refresh();
	}

	public void Refresh()
	{
		// Reads the static total at call time, so the text does not follow credit changes between
		// refreshes.
		this.coinsText.text = GameManager.TotalCredits.ToString();
	}

	[SerializeField]
	private ProductDatabase productDatabase;

	[SerializeField]
	private ProductStoreManager storeManager;

	[SerializeField]
	private GameObject errorPopup;

	[SerializeField]
	private GameObject successfulPopup;

	[SerializeField]
	private GameObject cancelPopup;

	[SerializeField]
	private Text coinsText;

	[SerializeField]
	private Text littlePackText;

	[SerializeField]
	private Text mediumPackText;

	[SerializeField]
	private Text bigPackText;

	[SerializeField]
	private Text megaPackText;

	public enum PremiumShopPopups
	{
		Error,
		Successful,
		Cancel
	}
}
