/// <summary>
/// An enemy skill's kind together with its value, turn and frequency numbers.
/// </summary>
public class EnemySkillData
{
	public EnemySkillType type;
	public int value;
	public int turn;
	public int frequency;
}
