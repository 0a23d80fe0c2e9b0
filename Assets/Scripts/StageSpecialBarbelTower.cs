/// <summary>
/// A special stage that adds only its own tower id to the shared fields.
/// </summary>
public class StageSpecialBarbelTower : StageSpecial
{
    public int stageBarbelTowerID { get; set; }
}
