/// <summary>
/// Equipped inventory IDs per slot, as read from an equip response.
/// </summary>
public class InventoryEquipData
{
    public int weaponID;
    public int helmID;
    public int shieldID;
    public int suitID;
}
