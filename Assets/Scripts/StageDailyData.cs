/*
 * Wraps the parsed list of daily stages, which is set once in the constructor.
 */
using System.Collections.Generic;

public class StageDailyData
{
    public StageDailyData(List<StageDaily> stageDailyList)
    {
        this.stageDailyList = stageDailyList;
    }

    public List<StageDaily> stageDailyList { get; private set; }
}
