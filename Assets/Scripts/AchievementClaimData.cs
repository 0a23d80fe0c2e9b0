/// <summary>
/// Parsed result of a successful claim: the member's achievements and the member reward.
/// </summary>
public class AchievementClaimData
{
	public PlayerAchievements playerAchievements;
	public MemberReward memberReward;
}
