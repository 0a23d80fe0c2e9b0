/// <summary>
/// Equipment bonus: a reference ID and the equipment level.
/// </summary>
public class BonusEquipment : Bonus
{
	public int refID;
	public int level;

	public override BonusTreasureType type { get { return BonusTreasureType.Equipment; } }
}
