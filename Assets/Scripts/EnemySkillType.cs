/// <summary>
/// The kinds of enemy skill; AttackByPercent, numbered 1, is the only one.
/// </summary>
public enum EnemySkillType
{
	AttackByPercent = 1
}
