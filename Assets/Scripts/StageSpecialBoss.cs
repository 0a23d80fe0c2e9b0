/// <summary>
/// A special stage that adds a boss id and the boss's max and remaining hp.
/// </summary>
public class StageSpecialBoss : StageSpecial
{
    public int stageBossID { get; set; }
    public int maxHp { get; set; }
    public int remainHp { get; set; }
}
