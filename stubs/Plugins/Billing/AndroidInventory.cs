// Stand-in for AndroidInventory of the Android native plug-in's in-app billing: the purchases the
// player owns and has not consumed.
using System.Collections.Generic;

public class AndroidInventory
{
	public readonly List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

	public GooglePurchaseTemplate GetPurchaseDetails(string sku)
	{
		return Purchases.Find(p => p.SKU == sku);
	}
}
