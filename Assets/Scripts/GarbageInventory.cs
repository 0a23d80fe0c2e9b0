/// <summary>
/// Garbage item model whose constructor fixes inventoryType to Garbage and catagory to Etc. Prices
/// come straight from buy and sale, and CompareTo sorts by star descending, then by refId and id
/// ascending.
/// </summary>
public class GarbageInventory : ItemInventory, System.ICloneable, System.IComparable<GarbageInventory>
{
    public int buy;
    public int sale;
    public bool enough;

    public GarbageInventory()
    {
        inventoryType = InventoryType.Garbage;
        catagory = Catagory.Etc;
    }
    
    public override int GetBuyPrice()
    {
        return buy;
    }

    public override int GetSalePrice()
    {
        return sale;
    }

    public int CompareTo(GarbageInventory gb)
    {
        int c = gb.star.CompareTo(star);
        if (c == 0)
        {
            c = refId.CompareTo(gb.refId);
        }
        if (c == 0)
        {
            c = id.CompareTo(gb.id);
        }
        return c;
    }
}
