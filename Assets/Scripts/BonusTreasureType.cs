/// <summary>
/// The kind of a Bonus, one value per subclass. The explicit numbers fix each kind's integer value.
/// </summary>
public enum BonusTreasureType
{
	Garbage = 0,
	Equipment = 1,
	SoulStone = 2,
	Diamond = 3,
	Coin = 4,
	Buff = 5,
	Energy = 6
}
