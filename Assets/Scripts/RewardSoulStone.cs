/// <summary>
/// A soul stone reward by reference id, with a soulStone value.
/// </summary>
public class RewardSoulStone : Reward
{
	public int refID;
	public int soulStone;

	public override RewardType type { get { return RewardType.SoulStone; } }
}
