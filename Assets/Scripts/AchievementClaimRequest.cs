/// <summary>
/// Input for a claim: the member achievement level ID that is sent in the form.
/// </summary>
public class AchievementClaimRequest
{
    public int memberAchievementLevelID;

    public AchievementClaimRequest(int memberAchievementLevelID)
    {
        this.memberAchievementLevelID = memberAchievementLevelID;
    }
}
