/// <summary>
/// Kinds of item a shop entry holds, with fixed numbers.
/// </summary>
public enum ShopItemType
{
	Garbage = 0,
	Equipment = 1,
	SoulStone = 2
}
