/// <summary>
/// Garbage bonus that carries only a reference ID.
/// </summary>
public class BonusGarbage : Bonus
{
	public int refID;

	public override BonusTreasureType type { get { return BonusTreasureType.Garbage; } }
}
