/// <summary>
/// Enemy ranks from Normal up to Boss, numbered 0 to 3.
/// </summary>
public enum EnemyType
{
	Normal = 0,
	NormalWithSkill = 1,
	MiniBoss = 2,
	Boss = 3
}
