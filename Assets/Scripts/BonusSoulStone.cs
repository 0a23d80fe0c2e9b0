/// <summary>
/// Soul stone bonus: a reference ID and a soul stone count.
/// </summary>
public class BonusSoulStone : Bonus
{
	public int refID;
	public int soulStone;

	public override BonusTreasureType type { get { return BonusTreasureType.SoulStone; } }
}
