/// <summary>
/// Energy bonus that holds a single amount in value.
/// </summary>
public class BonusEnergy : Bonus
{
	public int value;

	public override BonusTreasureType type { get { return BonusTreasureType.Energy; } }
}
