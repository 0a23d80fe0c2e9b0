/// <summary>
/// One possible stage reward, with its id and a chance value.
/// </summary>
public class StageRewardDrop
{
	public int id;
	public Reward reward;
	public int chance;

	public StageRewardDrop(int id, Reward reward, int chance)
	{
		this.id = id;
		this.reward = reward;
		this.chance = chance;
	}
}
