/// <summary>
/// Stat row for one player level. Clone returns a MemberwiseClone, which copies every one of these
/// value fields.
/// </summary>
public class PlayerLevel
{
    public int id;
    public int level;

    public int hp;
    public int hpRate;
    public int mgRate;
    public int atk; 
    public int criRate; 
    public int criAtk; 
    public int coinRate;
    public int guardianRate;
    public int maxEnergy;
    public int maxExp;

    public float dragTime;

    public int maxFriends;

    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
