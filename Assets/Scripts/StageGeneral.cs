/*
 * A main-progression stage whose id, level, stars and prerequisite id use the anti-cheat
 * ObscuredInt type, plus its map direction and stage type.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StageGeneral : Stage
{
    public StageGeneral() { }

    public ObscuredInt id { get; set; }
    public StageDirection direction { get; set; }         // (u = up, l = left, r = right, d = down)
    public ObscuredInt level { get; set; }
    public ObscuredInt star { get; set; }
    public ObscuredInt requireStageGeneralID { get; set; }
    public StageGeneralType stageGeneralType { get; set; }

    /// <summary>
    /// Sets only the star rating; the int converts to ObscuredInt on assignment.
    /// </summary>
    public void SetStageFromMember(int star)
    {
        this.star = star;
    }

    public enum StageDirection
    {
        Down = 100,
        Up = 117,
        Left = 108,
        Right = 114
    }

    public enum StageGeneralType
    {
        Default = 0,
        /// <summary>
        /// Last and Bonus get the values 1 and 2 by implicit numbering.
        /// </summary>
        Last,
        Bonus
    }
}
