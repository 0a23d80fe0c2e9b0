/*
 * A stage open in a daily window, given as a weekday plus start and end times.
 */
using System;

public class StageDaily : Stage
{
    public int stageDailyID { get; set; }
    public TimeSpan startTime { get; set; }
    public TimeSpan endTime { get; set; }
    public DayOfWeek dayOfWeek { get; set; }
}
