/// <summary>
/// Shop entry for a gacha result, built from type, amount and item.
/// </summary>
public class ShopGachaData : ShopData
{
    public ShopGachaData (ShopItemType type, int value, ItemInventory item)
    {
        this.type = type;
        this.value = value;
        this.item = item;
    }
}
