/// <summary>
/// A product as IProductEvents reports it updated or failed.
/// </summary>
public class ProductInfo
{
}
