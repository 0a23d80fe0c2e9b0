/// <summary>
/// Plain result holder for a revive: the player's diamond value and the unlocked achievements.
/// </summary>
public class StageReviveData
{
    public int playerDiamond;
    public UnlockedAchievements unlockedAchievements;
}
