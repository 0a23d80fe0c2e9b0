/*
 * Pairs a timestamp with the member's daily stage entries; both are assigned once in the
 * constructor and are read-only to other classes.
 */
using System;
using System.Collections.Generic;

public class MemberStageDailyData
{
    public MemberStageDailyData(DateTime timeStamp, 
        List<MemberStageDaily> memberStageDailyList)
    {
        this.timeStamp = timeStamp;
        this.memberStageDailyList = memberStageDailyList;
    }

    public DateTime timeStamp { get; private set; }
    public List<MemberStageDaily> memberStageDailyList { get; private set; }
}
