/// <summary>
/// The kinds of inventory item, with fixed integer values.
/// </summary>
public enum InventoryType
{
	Garbage = 0,
	Equipment = 1,
	SoulStone = 2
}
