/// <summary>
/// Diamond bonus that holds a single amount in value.
/// </summary>
public class BonusDiamond : Bonus
{
	public int value;

	public override BonusTreasureType type { get { return BonusTreasureType.Diamond; } }
}
