/// <summary>
/// Mutable request naming the stage bonus to claim and whether the treasure boost applies.
/// </summary>
public class StageTreasureGetRequest
{
    public int stageBonusID;
    public bool treasureBoost;
}
