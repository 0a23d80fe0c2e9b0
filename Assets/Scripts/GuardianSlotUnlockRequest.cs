/// <summary>
/// Pairs a GuardianSlotUnlock integer with a PriceType value.
/// </summary>
public class GuardianSlotUnlockRequest
{
    public int GuardianSlotUnlock;
    public PriceType priceType;
}
