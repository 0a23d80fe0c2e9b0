/// <summary>
/// The result of a successful claim, with both fields parsed from the answer's member object.
/// </summary>
public class DailyQuestClaimData
{
	public PlayerDailyQuests playerDailyQuests;
	public MemberReward memberReward;
}
