/// <summary>
/// Buff kinds with fixed integers, used as keys in BuffTypeData and set on BonusBuff.
/// </summary>
public enum BuffType
{
	MagicUp = 0,
	CriticalBuff = 1,
	Heal = 2,
	ShieldOfAgis = 3,
	CharmGuardian = 4,
	POWBuff = 5,
	OverDrive = 6
}
