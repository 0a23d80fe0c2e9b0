/// <summary>
/// A special stage that adds a mine id plus the diamondExp and stepValue numbers.
/// </summary>
public class StageSpecialDiamondMine : StageSpecial
{
    public int stageDiamondMineID { get; set; }
    public int diamondExp { get; set; }
    public int stepValue { get; set; }
}
