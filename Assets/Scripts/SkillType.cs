/// <summary>
/// Skill kinds with fixed numbers, from Attack 0 to PassiveSpecial 6.
/// </summary>
public enum SkillType
{
	Attack = 0,
	Buff = 1,
	BuffSpecial = 2,
	Debuff = 3,
	GemCombo = 4,
	Passive = 5,
	PassiveSpecial = 6
}
