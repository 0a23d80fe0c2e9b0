/// <summary>
/// Fields shared by shop entries; type can be set only by subclasses.
/// </summary>
public class ShopData
{
    public ShopItemType type { get; protected set; }

    public int id;
    public int level;
    public int value;
    public ItemInventory item;
}
