/// <summary>
/// Plain holder for coin, diamond and guardianSlotUnlock integer values.
/// </summary>
public class GuardianSlotUnlockData
{
    public int coin;
    public int diamond;
    public int guardianSlotUnlock;
}
