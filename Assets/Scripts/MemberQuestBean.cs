/// <summary>
/// Pairs a member's achievements with their daily quests.
/// </summary>
public class MemberQuestBean
{
    public PlayerAchievements achievement;
    public PlayerDailyQuests dailyQuest;
}
