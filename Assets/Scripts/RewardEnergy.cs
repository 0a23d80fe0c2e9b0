/// <summary>
/// An energy reward holding a value, whose type reports Energy.
/// </summary>
public class RewardEnergy : Reward
{
	public int value;

	public override RewardType type { get { return RewardType.Energy; } }
}
