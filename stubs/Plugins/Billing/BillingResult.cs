// Stand-in for BillingResult of the Android native plug-in's in-app billing: the answer to a
// billing call, with the purchase it is about, if any.
public class BillingResult : SA.Common.Models.Result
{
	private readonly BillingResponse m_response;
	private readonly string m_message;
	private readonly GooglePurchaseTemplate m_purchase;

	public BillingResult(BillingResponse response, string message, GooglePurchaseTemplate purchase = null)
		: base(response == BillingResponse.OK ? null : message)
	{
		m_response = response;
		m_message = message;
		m_purchase = purchase;
	}

	public BillingResponse Response
	{
		get { return m_response; }
	}

	public string Message
	{
		get { return m_message; }
	}

	public bool IsSuccess
	{
		get { return isSuccess; }
	}

	public GooglePurchaseTemplate Purchase
	{
		get { return m_purchase; }
	}
}
