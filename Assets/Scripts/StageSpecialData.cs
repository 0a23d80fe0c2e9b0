/*
 * Groups a timestamp with the lists of diamond mine and barbel tower special stages. All three
 * values are set once in the constructor. The lists are stored as the references passed in, so
 * later changes the caller makes to them show through here.
 */
using System;
using System.Collections.Generic;

public class StageSpecialData
{
    public StageSpecialData(DateTime timeStamp,
        List<StageSpecialDiamondMine> stageSpecialDiamondMineList,
        List<StageSpecialBarbelTower> stageSpecialBarbelTowerList)
    {
        this.timeStamp = timeStamp;
        this.stageSpecialDiamondMineList = stageSpecialDiamondMineList;
        this.stageSpecialBarbelTowerList = stageSpecialBarbelTowerList;
    }

    public DateTime timeStamp { get; private set; }
    public List<StageSpecialDiamondMine> stageSpecialDiamondMineList 
    { get; private set; }
    public List<StageSpecialBarbelTower> stageSpecialBarbelTowerList 
    { get; private set; }
}
