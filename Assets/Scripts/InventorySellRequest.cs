/*
 * Lists the inventory entries to sell.
 */
using System.Collections.Generic;

public class InventorySellRequest
{
    public List<ItemInventory> inventory;

    /// <summary>
    /// Joins the entry ids into "[a,b,...]"; an empty list gives "[]".
    /// </summary>
    public string GetInventoryAsString()
    {
        string items = "[";
        for (int i = 0; i < this.inventory.Count; i++)
        {
            if (i > 0)
                items += ",";
            items += this.inventory[i].id;
        }
        items += "]";
        return items;
    }
}
