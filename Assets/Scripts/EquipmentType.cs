/// <summary>
/// Equipment slots numbered 0 to 3; Friend adds up the attack of all four.
/// </summary>
public enum EquipmentType
{
	Weapon = 0,
	Shield = 1,
	Helm = 2,
	Suite = 3
}
