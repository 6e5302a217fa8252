/// <summary>
/// A store's billing as ProductStoreManager drives it: the adapter of one store plug-in sits beside
/// the manager on its GameObject and answers through the manager's callbacks.
/// </summary>
public interface IStoresMethod
{
	bool p_IsConnected { get; }

	void ConnectToStore();

	void RestorePurchases();
}
