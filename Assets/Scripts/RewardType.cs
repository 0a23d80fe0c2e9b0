/// <summary>
/// Reward kinds with fixed values, where 5 is unused and Energy is 6.
/// </summary>
public enum RewardType
{
	Garbage = 0,
	Equipment = 1,
	SoulStone = 2,
	Diamond = 3,
	Coin = 4,
	Energy = 6
}
