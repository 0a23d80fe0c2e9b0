/// <summary>
/// Fixed numbers matching the type integers in the training data file.
/// </summary>
public enum TrainingType
{
	LifeUp = 0,
	MgRate = 1,
	Attack = 2,
	CoinRate = 3,
	CriticalRate = 4,
	HealRate = 5,
	GuardianRate = 6
}
