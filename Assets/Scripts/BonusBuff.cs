/// <summary>
/// Buff bonus: the buff and skill type, value, turns, frequency and icon path.
/// </summary>
public class BonusBuff : Bonus
{
	public BuffType buffType;
	public SkillType skillType;
	public int value;
	public int turn;
	public int frequency;
	public string pathIcon;

	public override BonusTreasureType type { get { return BonusTreasureType.Buff; } }
}
