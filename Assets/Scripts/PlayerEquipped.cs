/// <summary>
/// Holds the four equipped pieces, each of which is null until assigned.
/// </summary>
public class PlayerEquipped {

	public EquipmentInventory weapon;
	public EquipmentInventory shield;
	public EquipmentInventory helm;
	public EquipmentInventory suite;

    public PlayerEquipped() { }
}
