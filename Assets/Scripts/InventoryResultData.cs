/// <summary>
/// Player coin, inventories and, after fusion only, unlocked achievements.
/// </summary>
public class InventoryResultData
{
    public int playerCoin;
    public PlayerInventories playerInventories;
    public UnlockedAchievements unlockedAchievements;
}
