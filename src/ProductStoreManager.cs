/*
 * Bridges game purchase requests and a platform store component. Awake checks store item names
 * against ProductManager's product lists and adds the IAPAndroidPluginAdapter component; Start
 * finds the component implementing IStoresMethod and connects. Purchase and consume requests go
 * out as events carrying storeIds, and results come back through the public callback methods,
 * which re-raise them as events. A successful transaction is matched by storeId to credit coins or
 * pass an item to ProductManager.
 */
using UnityEngine;
using System;
using System.Linq;

public class ProductStoreManager : MonoBehaviour
{
	#region Events
	
	public event Action<string> OnPurchaseEvent;
	
	public event Action<string> OnConsumeEvent;
	
	public event Action OnRestoreTransactionsFinishedEvent;
	
	public event Action<string> OnRestoreTransactionsFailedEvent;
	
	public event Action<string> OnPurchaseCancelledEvent;
	
	public event Action<StoreTransactionInfo> OnPurchaseSuccessfulEvent;
	
	public event Action OnConnectedToStoreEvent;
	
	#endregion
	
	#region Props
	
	/// <summary>
	/// Each name must match a ProductManager product, which Awake checks; storeId is matched
	/// against transaction identifiers, and amount goes to PurchasedFromStore.
	/// </summary>
	public StoreItem[] m_storeItems;
	
	/// <summary>
	/// Coin packs: on purchase, amount is added to ProductManager Coins and the pack is consumed.
	/// </summary>
	public StoreItem[] m_storeCoins;
	
	private IStoresMethod m_storeMethods;
	
	/// <summary>
	/// Time.time of the last connect attempt, used to allow a reconnect at most once every 10
	/// seconds.
	/// </summary>
	private float m_lastConnectionTime;
	#endregion

	void Awake()
	{
        //make sure the products list name is on productmanager 
        ProductModel.Item[] prodManagerList = ProductManager.instance.m_consumable.Concat(ProductManager.instance.m_nonConsumable).ToArray();
        // A missing name is only logged; startup continues.
        foreach (var item in m_storeItems) {
            if (!prodManagerList.Any(v => v.name.Equals(item.name)))
                Debug.LogError("The product name "+ item.name+" does not exists in consumable or nonconsumable list in ProductManager.cs ");
        }

        gameObject.AddComponent<IAPAndroidPluginAdapter>();   
	}
	
	private void Start()
	{
        // A component implementing IStoresMethod must be on this GameObject, because every store
        // call goes through it.
        m_storeMethods = GetComponent(typeof(IStoresMethod)) as IStoresMethod;
        ConnectToStore();
	}
	
	#region General
	
	/// <summary>
	/// While disconnected the request is dropped, not queued. Coin packs are searched first, so a
	/// name in both lists sends the coin pack's storeId. For example, with a last attempt at 3s, a
	/// call at 12s only returns, while one at 14s reconnects.
	/// </summary>
	public void PurchaseProduct(string _name)
	{
		// Check if there is no internet connection
		if(!m_storeMethods.p_IsConnected)
		{
			// Retry to connect to the store every 10 seconds
			if(m_lastConnectionTime + 10f < Time.time)
			{
				ConnectToStore();
			}
			return;
		}
		
		var coinItem = m_storeCoins.FirstOrDefault(v => v.name.Equals(_name));
		
		var productItem = m_storeItems.FirstOrDefault( v => v.name.Equals(_name));
		
		if(coinItem != null && OnPurchaseEvent != null)
		{
			OnPurchaseEvent(coinItem.storeId);
		}
		else if(productItem != null && OnPurchaseEvent != null)
		{
			OnPurchaseEvent(productItem.storeId);
		}
		else
		{
			// Also reached when the item exists but nothing subscribes to OnPurchaseEvent.
			Debug.LogError("no listener registered for 'purchase' or no item named "+_name+" in ProductStoreManager");
		}
	}
		
    public void ConsumeProduct(string sku)
    {

        // With no subscriber the consume request is silently skipped.
        if (OnConsumeEvent != null)
        {
            OnConsumeEvent(sku);
        }
    }

	public void ConnectToStore()
	{
		// Stamped before connecting, so the 10-second wait runs from the attempt even if it fails.
		m_lastConnectionTime = Time.time;
		
		m_storeMethods.ConnectToStore();
	}
	
	public void RestorePurchases()
	{
		// Check if there is no internet connection
		if(!m_storeMethods.p_IsConnected)
		{
			// Retry to connect to the store every 10 seconds
			if(m_lastConnectionTime + 10f < Time.time)
			{
				ConnectToStore();
			}
			return;
		}
		
		m_storeMethods.RestorePurchases();
	}
	#endregion
	
	#region Callbacks
	
	public void OnRestoreTransactionsFailed(string error)
	{
		if(OnRestoreTransactionsFailedEvent != null)
		{
			OnRestoreTransactionsFailedEvent(error);
		}
	}
	
	public void OnRestoreTransactionsFinished()
	{
		if(OnRestoreTransactionsFinishedEvent != null)
		{
			OnRestoreTransactionsFinishedEvent();
		}
	}
	
	public void OnPurchaseCancelled(string message)
	{
		if(OnPurchaseCancelledEvent != null)
		{
			OnPurchaseCancelledEvent(message);
		}
	}
	
	public void OnConnectedToStore()
	
	{
		if(OnConnectedToStoreEvent != null)
		{
			OnConnectedToStoreEvent();
		}
	}
	
	public void OnPurchaseSuccessful(StoreTransactionInfo transactionInfo)
	{
		
		var didPurchase = false;
		//Check if it is a coin pack
		var coinPackItem = m_storeCoins.FirstOrDefault( v => v.storeId.Equals(transactionInfo.productIdentifier));
		
		if(coinPackItem != null)
		{
			ProductManager.instance.Coins += coinPackItem.amount;
			// Only coin packs are consumed here; item purchases raise no consume request.
			ConsumeProduct(coinPackItem.storeId);
			
			didPurchase = true;
		}
		
		// Check if it is an item
		var packageItem = m_storeItems.FirstOrDefault( v => v.storeId.Equals(transactionInfo.productIdentifier));
		if(packageItem != null)
		{
			ProductManager.instance.PurchasedFromStore(packageItem.name,packageItem.amount);
			didPurchase = true;
			
			
		}
		
		// Raised even when the identifier matched no coin pack or item.
		if(OnPurchaseSuccessfulEvent != null)
		{
			OnPurchaseSuccessfulEvent(transactionInfo);
		}
	}
	
	#endregion
}
