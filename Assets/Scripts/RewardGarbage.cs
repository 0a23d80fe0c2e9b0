/// <summary>
/// A garbage reward by reference id, with a value.
/// </summary>
public class RewardGarbage : Reward
{
	public int refID;
	public int value;

	public override RewardType type { get { return RewardType.Garbage; } }
}
