/*
 * Fusion request: target equipment, required item and consumed items.
 */
using System.Collections.Generic;

public class InventoryFusionRequest
{
    public int equipmentID;
    public int requireItemID;
    public List<GarbageInventory> fusionItems;

    /// <summary>
    /// Joins the fusion item ids into a bracketed list: ids 4 and 9 give "[4,9]", and an empty list
    /// gives "[]".
    /// </summary>
    public string GetFusionItemsAsString()
    {
        string items = "[";
        for (int i = 0; i < this.fusionItems.Count; i++)
        {
            if (i > 0)
                items += ",";
            items += this.fusionItems[i].id;
        }
        items += "]";
        return items;
    }
}
