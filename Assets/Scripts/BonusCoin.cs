/// <summary>
/// Coin bonus that holds a single amount in value.
/// </summary>
public class BonusCoin : Bonus
{
	public int value;

	public override BonusTreasureType type { get { return BonusTreasureType.Coin; } }
}
