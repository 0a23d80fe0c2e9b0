/// <summary>
/// Pairs a coin count with a skill for a skill upgrade's result.
/// </summary>
public class SkillUpgradeData
{
	public int playerCoin;
	public Skill playerSkill;
}
