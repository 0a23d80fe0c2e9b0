/// <summary>
/// Holds plain data for one guardian slot: an id, its index and whether it is unlocked.
/// </summary>
public class PlayerGuardianSlot
{

    public int id;
    public int index;
    public bool isUnlock;
}
