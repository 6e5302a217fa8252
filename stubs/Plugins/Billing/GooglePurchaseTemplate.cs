// Stand-in for GooglePurchaseTemplate of the Android native plug-in's in-app billing: one paid
// purchase as Google Play reports it.
public class GooglePurchaseTemplate
{
	public string SKU;
	public string Token;
	public string Signature;
}
