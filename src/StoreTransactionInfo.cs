/// <summary>
/// A purchase the store reports as paid (or restored).
/// </summary>
public class StoreTransactionInfo
{
	public string productIdentifier;

	public string transactionIdentifier;

	public string base64EncodedTransactionReceipt;
}
