/// <summary>
/// Read-only result of a stage treasure claim: the player's diamond value, the bonus treasure ID
/// and the unlocked achievements, all fixed by the constructor.
/// </summary>
public class StageTreasureGetData
{
    public StageTreasureGetData(int playerDiamond, 
        int stageBonusTreasureID, 
        UnlockedAchievements unlockedAchievements)
    {
        this.playerDiamond = playerDiamond;
        this.stageBonusTreasureID = stageBonusTreasureID;
        this.unlockedAchievements = unlockedAchievements;
    }

    public int playerDiamond { get; private set; }
    public int stageBonusTreasureID { get; private set; }
    public UnlockedAchievements unlockedAchievements { get; private set; }
}
