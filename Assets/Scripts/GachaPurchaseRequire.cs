/// <summary>
/// Request parameters for a gacha purchase: gacha type and time.
/// </summary>
public class GachaPurchaseRequire
{
    public GachaType type;
    public int time;

    public GachaPurchaseRequire ()
    {
    }
}
