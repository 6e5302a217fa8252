/// <summary>
/// The game's products as ProductManager lists them.
/// </summary>
public static class ProductModel
{
	[System.Serializable]
	public class Item
	{
		public string name;
	}
}
