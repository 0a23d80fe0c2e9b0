/// <summary>
/// Request parameters for a shop purchase: the id of the shop item.
/// </summary>
public class ShopPurchaseRequire
{
    public int shopItemID;

    public ShopPurchaseRequire ()
    {
    }
}
