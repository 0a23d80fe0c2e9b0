/// <summary>
/// Base type for rewards, where each subclass reports its RewardType through type.
/// </summary>
public abstract class Reward
{
	public abstract RewardType type { get; }
}
