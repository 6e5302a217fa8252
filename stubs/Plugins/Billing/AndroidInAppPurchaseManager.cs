// Stand-in for AndroidInAppPurchaseManager of the Android native plug-in: Google Play in-app
// billing. Nothing can be paid here: Connect connects, RetrieveProducDetails lists the products
// added, and every Purchase is answered as cancelled by the player. Only a test's own call makes
// one purchase go through: NextPurchasePaidForTest, cleared by the purchase it pays for, which
// then stays in the Inventory until consumed. Answers come on the next frame, as the plug-in's
// come back from Java (GooglePlayNativeService).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : GooglePlayNativeService<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };

	/// <summary>
	/// Set by a test only: the next Purchase is answered as paid. The example never sets it.
	/// </summary>
	public static bool NextPurchasePaidForTest;

	private readonly List<string> m_products = new List<string>();
	private readonly AndroidInventory m_inventory = new AndroidInventory();
	private bool m_connected;

	public static AndroidInAppPurchaseManager Client
	{
		get { return Instance; }
	}

	public bool IsConnected
	{
		get { return m_connected; }
	}

	public AndroidInventory Inventory
	{
		get { return m_inventory; }
	}

	public void AddProduct(string sku)
	{
		m_products.Add(sku);
	}

	public void Connect()
	{
		Answer(() =>
		{
			m_connected = true;
			Debug.Log("[Billing] connected");
			Raise(ActionBillingSetupFinished, new BillingResult(BillingResponse.OK, "Setup successful."));
		});
	}

	public void RetrieveProducDetails()
	{
		Answer(() =>
		{
			Debug.Log("[Billing] products: " + string.Join(", ", m_products.ToArray()));
			Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResponse.OK, m_products.Count + " products"));
		});
	}

	public void Purchase(string sku)
	{
		bool paid = NextPurchasePaidForTest;
		NextPurchasePaidForTest = false;
		Answer(() =>
		{
			if (!paid)
			{
				Debug.Log("[Billing] purchase of " + sku + " cancelled");
				Raise(ActionProductPurchased, new BillingResult(BillingResponse.USER_CANCELED, "User canceled."));
				return;
			}
			var purchase = new GooglePurchaseTemplate { SKU = sku, Token = Guid.NewGuid().ToString("N"), Signature = "" };
			m_inventory.Purchases.Add(purchase);
			Debug.Log("[Billing] purchase of " + sku + " paid");
			Raise(ActionProductPurchased, new BillingResult(BillingResponse.OK, "Purchase successful.", purchase));
		});
	}

	public void Consume(string sku)
	{
		Answer(() =>
		{
			m_inventory.Purchases.RemoveAll(p => p.SKU == sku);
			Debug.Log("[Billing] " + sku + " consumed");
		});
	}
}
