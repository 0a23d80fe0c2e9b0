/// <summary>
/// An equipment reward by reference id, with a level and a value.
/// </summary>
public class RewardEquipment : Reward
{
	public int refID;
	public int level;
	public int value;

	public override RewardType type { get { return RewardType.Equipment; } }
}
