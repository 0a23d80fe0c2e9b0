/*
 * Shared fields for time-limited special stages: the event link, the refresh price and its type, a
 * date window, and a round limit with the rounds left.
 */
using System;

public abstract class StageSpecial : Stage
{
    public int stageSpecialID { get; set; }
    public int stageEventID { get; set; }
    public PriceType priceType { get; set; }
    public int refreshPrice { get; set; }
    public DateTime startDate { get; set; }
    public DateTime endDate { get; set; }
    public int maxRound { get; set; }
    public int remainRound { get; set; }

    protected StageSpecial() { }
}
