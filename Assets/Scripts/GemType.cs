/// <summary>
/// The kinds of match gem; None marks no gem, as for plain damage numbers.
/// </summary>
public enum GemType
{
	AttackGem = 0,
	PotionGem = 1,
	SkillGem = 2,
	CoinGem = 3,
	PetGem = 4,
	DiamondGem = 5,
	None = 6
}
