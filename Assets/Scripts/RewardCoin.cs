/// <summary>
/// A coin reward holding a value, whose type reports Coin.
/// </summary>
public class RewardCoin : Reward
{
	public int value;

	public override RewardType type { get { return RewardType.Coin; } }
}
