/// <summary>
/// Inventory IDs to equip in each of the four slots, sent by InventoryMethodEquip as separate form
/// fields.
/// </summary>
public class InventoryEquipRequest
{
    public int weaponID;
    public int helmID;
    public int shieldID;
    public int suitID;

    public InventoryEquipRequest(int weaponID, int helmID, int shieldID, int suitID)
    {
        this.weaponID = weaponID;
        this.helmID = helmID;
        this.shieldID = shieldID;
        this.suitID = suitID;
    }
}
