/*
 * Connects the ProductStoreManager on the same object to the Android billing plugin. Awake routes
 * the store manager's purchase and consume requests to the plugin and subscribes to plugin events,
 * and Start registers every store item's id. A successful connection requests product details, and
 * when those arrive restoring becomes possible and any restore asked for earlier runs. Purchase
 * results are turned into StoreTransactionInfo and passed back to the store manager.
 */
using UnityEngine;


public class IAPAndroidPluginAdapter : MonoBehaviour, IStoresMethod
{
    /// <summary>
    /// Time of the last connect attempt started from a purchase press. It starts at Awake, so the
    /// first reconnect through a purchase press can happen only after 60 seconds.
    /// </summary>
    float m_lastConnectTime; 
	ProductStoreManager m_storeManager;
	/// <summary>
	/// Set once product details have been retrieved. Until then RestorePurchases only records the
	/// request in m_requestRestoreProducts.
	/// </summary>
	bool m_productsRestoringInitialized = false;
	private bool m_requestRestoreProducts = false;
	
	public bool p_IsConnected 
	{
		get{return AndroidInAppPurchaseManager.Instance.IsConnected;}
	}
	
	void Awake() 
	{
		m_lastConnectTime = Time.time;
		// Needs a ProductStoreManager on the same GameObject.
		m_storeManager = GetComponent<ProductStoreManager>();
		m_storeManager.OnPurchaseEvent += OnPurchasePressed;
        m_storeManager.OnConsumeEvent += (string sku) => { AndroidInAppPurchaseManager.Client.Consume(sku); Debug.Log("consuming"); };

		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		
		AndroidInAppPurchaseManager.ActionProductPurchased += ProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
	}

	void Start()
	{
		foreach(StoreItem item in m_storeManager.m_storeItems)
		{
			AndroidInAppPurchaseManager.Client.AddProduct(item.storeId);
		}
	}

	public void ConnectToStore() 
	{
		AndroidInAppPurchaseManager.Client.Connect();
	}
	
	public void RestorePurchases() 
	{
		// Restoring reads the plugin inventory, which needs product details, so an early call is
		// deferred and replayed by OnRetrieveProductsFinished.
		if(m_productsRestoringInitialized == false)
		{
			m_requestRestoreProducts = true;
		}
		else
		{
			DoRestorePurchases();
		}
	}
	
	private void ProductPurchased(BillingResult billResult) 
	{
		if(billResult.Response == BillingResponse.OK)
		{
			StoreTransactionInfo info = new StoreTransactionInfo();
			// The receipt field carries the purchase signature, and the transaction id carries the
			// purchase token.
			info.base64EncodedTransactionReceipt = billResult.Purchase.Signature;
			info.productIdentifier = billResult.Purchase.SKU;;
			info.transactionIdentifier = billResult.Purchase.Token;
			
            IAPManager.DebugLog(info.productIdentifier);
			
			m_storeManager.OnPurchaseSuccessful(info);
		} else {
			// For any response other than OK, the plugin message is passed on as the cancellation
			// reason.
			m_storeManager.OnPurchaseCancelled(billResult.Message);
			IAPManager.DebugLog("Purchase fail" + billResult.Response);
		}
	}
	
	
	//--------------------------------------
	// Initialization
	//--------------------------------------
	
	private void OnBillingConnected(BillingResult result) 
	{
		// Unsubscribes itself, so only the first setup result is handled and a later reconnect
		// does not request product details again.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.IsSuccess) 
		{
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			m_storeManager.OnConnectedToStore();
			
		} 
		
		IAPManager.DebugLog("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}

	
	private void OnRetrieveProductsFinished(BillingResult e) 
	{
		BillingResult result = e;
		// This handler also runs only once. After a failed retrieval
		// m_productsRestoringInitialized stays false, so later RestorePurchases calls only set the
		// request flag.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
		if(result.IsSuccess) 
		{
			if(m_requestRestoreProducts)
			{
				DoRestorePurchases();
			}
			
			m_productsRestoringInitialized = true;
			IAPManager.DebugLog("Connection Responce:" + result.Message);
		} 
		else 
		{
			IAPManager.DebugLog("Connection Responce333333" + result.Response.ToString());
		}
	}
	
	/// <summary>
	/// Reports every owned purchase in the inventory as successful, then signals that restoring has
	/// finished.
	/// </summary>
	private void DoRestorePurchases()
	{
		AndroidInventory inventory  = AndroidInAppPurchaseManager.Client.Inventory;
		foreach(GooglePurchaseTemplate purchase in inventory.Purchases)
		{
            IAPManager.DebugLog("AAAA" + purchase.SKU);
            GooglePurchaseTemplate purchaseDetails = inventory.GetPurchaseDetails(purchase.SKU);
            IAPManager.DebugLog("BBBBB" + purchaseDetails.SKU);
			
			StoreTransactionInfo info = new StoreTransactionInfo();
			info.transactionIdentifier = purchaseDetails.Signature;
			info.productIdentifier = purchaseDetails.SKU;
			
			m_storeManager.OnPurchaseSuccessful(info);
		}

		m_storeManager.OnRestoreTransactionsFinished();
	}	

    void OnPurchasePressed(string s)
    {
        // If disconnected for more than 60 seconds since the last attempt, the press reconnects
        // and makes no purchase. Otherwise it purchases, even while disconnected. For example, a
        // press 30 seconds after Awake calls Purchase.
        if (!p_IsConnected && m_lastConnectTime + 60.0f < Time.time)
        {
            ConnectToStore();
            m_lastConnectTime = Time.time;
        }
        else
        {
            AndroidInAppPurchaseManager.Client.Purchase(s);
        }
    }

}
