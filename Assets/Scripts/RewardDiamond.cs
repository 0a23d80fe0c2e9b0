/// <summary>
/// A diamond reward holding a value, whose type reports Diamond.
/// </summary>
public class RewardDiamond : Reward
{
	public int value;

	public override RewardType type { get { return RewardType.Diamond; } }
}
