/// <summary>
/// Read-only result of a special stage refresh: the coin, diamond and remaining round values, all
/// set once in the constructor.
/// </summary>
public class StageSpecialRefreshData
{
    public StageSpecialRefreshData(int coin, int diamond, int remainRound)
    {
        this.coin = coin;
        this.diamond = diamond;
        this.remainRound = remainRound;
    }

    public int coin { get; private set; }
    public int diamond { get; private set; }
    public int remainRound { get; private set; }
}
