/// <summary>
/// Pet-category inventory item. GetSoulStoneInformation takes its name and star from the guardian
/// with its refId.
/// </summary>
public class SoulStone : ItemInventory
{
	public int soul;

	public SoulStone()
	{
		inventoryType = InventoryType.SoulStone;
		catagory = Catagory.Pet;
	}

	public void GetSoulStoneInformation()
	{
		Guardians guardian = Main.GuardianManager.modelContainer.GetGuardianByRefID(refId);
		name = guardian.name + " Soul Stone";
		star = guardian.star;
	}
}
