/*
 * Holds a daily login day count and the time stamp of that login.
 */
using System;

public class PlayerDailyLogin
{
    public int dayCount;
    public DateTime dailyLoginTimeStamp;
}
