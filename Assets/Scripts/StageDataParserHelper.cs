/*
 * Static parsers that turn stage JSON into the game's stage objects, with no state of their own.
 * AppendCommonStageSpecialData sets the special-stage fields and then calls AppendCommonStageData,
 * which fills name, energy, exp, the enemy list and the reward-drop list. Enemies are built one
 * per stageMonsters entry, and only mini-boss and boss entries also read a bonus block of cells
 * and treasure bonuses. Treasures and reward drops are both stored in objects keyed by a type
 * number as a string. Each typed bucket is parsed by its own wrapper, and the buckets are
 * concatenated in a fixed order.
 */
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageDataParserHelper
{
    /// <summary>
    /// All values are read before any field is assigned, so if a read throws, the stage is left
    /// untouched rather than half filled.
    /// </summary>
    public static void AppendCommonStageData(Stage stage, JSONObject stageJson)
    {
        string stageName = stageJson["name"].GetString();
        int energyUse = stageJson["energy"].GetAsInteger();
        int exp = stageJson["exp"].GetAsInteger();
        List<Enemy> enemyList = GetEnemyListFromStage(stageJson);
        List<StageRewardDrop> stageRewardDropList = GetStageRewardDropList(stageJson);

        stage.stageName = stageName;
        stage.energyUse = energyUse;
        stage.exp = exp;
        stage.enemyList = enemyList;
        stage.stageRewardDropList = stageRewardDropList;
    }

    /// <summary>
    /// The special fields are assigned before AppendCommonStageData runs, so an exception in the
    /// common part leaves them set while the common fields keep their old values.
    /// </summary>
    public static void AppendCommonStageSpecialData(StageSpecial stageSpecial, JSONObject stageSpecialJson)
    {
        string startTimeString = stageSpecialJson["startDate"].GetAsString();
        DateTime startTime = DateTimeUtils.SafetyParse(startTimeString);

        string endTimeString = stageSpecialJson["endDate"].GetAsString();
        DateTime endTime = DateTimeUtils.SafetyParse(endTimeString);

        stageSpecial.stageSpecialID = stageSpecialJson["stageSpecialID"].GetInteger();
        stageSpecial.stageEventID = stageSpecialJson["stageEventID"].GetInteger();
        // A C# cast from int to an enum does not check the range, so an unknown number from the
        // server is kept as an unnamed PriceType value.
        stageSpecial.priceType = (PriceType)stageSpecialJson["refreshPriceType"].GetInteger();
        stageSpecial.refreshPrice = stageSpecialJson["refreshPrice"].GetInteger();
        stageSpecial.startDate = startTime;
        stageSpecial.endDate = endTime;
        // maxRound and remainRound are stored as read, with no check of one against the other.
        stageSpecial.maxRound = stageSpecialJson["maxRound"].GetInteger();
        stageSpecial.remainRound = stageSpecialJson["remainRound"].GetInteger();

        AppendCommonStageData(stageSpecial, stageSpecialJson);
    }

    public static List<Enemy> GetEnemyListFromStage(JSONObject stageJson)
    {
        List<Enemy> enemyList = new List<Enemy>();//要回傳的敵方列表

        // Enemies keep the order of the stageMonsters array; an empty array yields an empty list.
        List<JSONObject> stageMonsterJsonList = stageJson["stageMonsters"].GetJsonObjectList();
        stageMonsterJsonList.ForEach((JSONObject stageMonsterJson) =>
        {
            Enemy enemy = GetEnemyFromStage(stageMonsterJson);
            enemyList.Add(enemy);
        });

        return enemyList;
    }


    public static Enemy GetEnemyFromStage(JSONObject stageMonsterJson)
    {
        int monsterID = stageMonsterJson["monsterID"].GetAsInteger();
        EnemyType type = EnumUtil.ConvertToEnum<EnemyType>(stageMonsterJson["type"].GetAsInteger());
        int pos = stageMonsterJson["index"].GetAsInteger();
        int level = stageMonsterJson["level"].GetAsInteger();

        // The enemy itself comes from the EnemyModelContainer singleton, built from monster ID,
        // level, type and the index as position; only the boss bonus is added here.
        Enemy enemy = Singleton<EnemyModelContainer>.Instance.CreateStageEnemyFromID(monsterID, level, type, pos);

        bool isMiniBoss = type == EnemyType.MiniBoss;//類型為小魔王
		bool isBoss     = type == EnemyType.Boss;    //類型為大魔王
		// Other enemy types never read stageBonusID or bonus, so those keys may be absent for
		// them. For a boss or mini-boss, both the cell patterns and the treasures are read from
		// the same bonus object.
		if(isMiniBoss || isBoss)
		{
            int stageBonusID = stageMonsterJson["stageBonusID"].GetAsInteger();//獎勵所在的Pattern ID 會對應到 spellBonusPatterns
            JSONObject bonusJson = stageMonsterJson["bonus"];
            List<BonusCell> bonusCellList = GetBonusCellList(bonusJson);
            List<Bonus> bonusTreasureList = GetAllBonusTreasureList(bonusJson);
            enemy.SetBonus(stageBonusID, bonusCellList, bonusTreasureList);
		}

        return enemy;
	}


	/*
     * Bonus(皆繼承自Bonus)
	 */
    public static List<Bonus> GetAllBonusTreasureList(JSONObject bonusesJson)
    {
        // The seven treasure buckets are concatenated in type-number order 0 to 6, so the result
        // is grouped by treasure type, garbage first and energy last, each group in server order.
        List<Bonus> bonusList = new List<Bonus>();
        JSONObject bonusTreasuresJson = bonusesJson["treasures"];
        bonusList.AddRange(GetBonusTreasureGarbageList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureEquipmentList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureSoulStoneList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureDiamondList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureCoinList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureBuffList(bonusTreasuresJson));
        bonusList.AddRange(GetBonusTreasureEnergyList(bonusTreasuresJson));
        return bonusList;
    }

    public static List<Bonus> GetBonusTreasureGarbageList(JSONObject bonusTreasuresJson)
    {
        // This number is both the bucket key under treasures and, through ConvertToEnum, the
        // BonusTreasureType passed to the bonus parser; the six wrappers below repeat this with 1
        // to 6.
        int bonusTreasureTypeNum = 0;
        List<Bonus> bonusGarbageBonusList = GetBonusTreasureList<BonusGarbage>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusGarbageBonusList;
    }

    public static List<Bonus> GetBonusTreasureEquipmentList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 1;
        List<Bonus> bonusEquipmentBonusList = GetBonusTreasureList<BonusEquipment>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusEquipmentBonusList;
    }

    public static List<Bonus> GetBonusTreasureSoulStoneList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 2;
        List<Bonus> bonusSoulStoneList = GetBonusTreasureList<BonusSoulStone>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusSoulStoneList;
    }

    public static List<Bonus> GetBonusTreasureDiamondList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 3;
        List<Bonus> BonusDiamondList = GetBonusTreasureList<BonusDiamond>(bonusTreasuresJson, bonusTreasureTypeNum);
        return BonusDiamondList;
    }

    public static List<Bonus> GetBonusTreasureCoinList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 4;
        List<Bonus> bonusCoinList = GetBonusTreasureList<BonusCoin>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusCoinList;
    }

    public static List<Bonus> GetBonusTreasureBuffList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 5;
        List<Bonus> bonusBuffList = GetBonusTreasureList<BonusBuff>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusBuffList;
    }

    public static List<Bonus> GetBonusTreasureEnergyList(JSONObject bonusTreasuresJson)
    {
        int bonusTreasureTypeNum = 6;
        List<Bonus> bonusBuffList = GetBonusTreasureList<BonusEnergy>(bonusTreasuresJson, bonusTreasureTypeNum);
        return bonusBuffList;
    }

    /// <summary>
    /// Reads the array stored under the type number as a string, so 4 becomes key "4", and parses
    /// each entry with its chance through BonusParserHelper. The cast to T checks the parser's
    /// result against the expected subclass, and a mismatch throws InvalidCastException. The list
    /// is typed as Bonus so that the buckets can be concatenated.
    /// </summary>
    private static List<Bonus> GetBonusTreasureList<T>(JSONObject bonusTreasuresJson, int bonusTreasureTypeNum) where T : Bonus
    {
        List<Bonus> bonusTreasureList = new List<Bonus>();
        List<JSONObject> bonusTreasureJsonList = bonusTreasuresJson[bonusTreasureTypeNum.ToString()].GetJsonObjectList();
        BonusTreasureType bonusTreasureType = EnumUtil.ConvertToEnum<BonusTreasureType>(bonusTreasureTypeNum);
        bonusTreasureJsonList.ForEach((JSONObject bonusTreasureJson) =>
        {
            T bonusTreasureBonus = (T)BonusParserHelper.GetBonusWithChance(bonusTreasureJson, bonusTreasureType);
            bonusTreasureList.Add(bonusTreasureBonus);
        });
        return bonusTreasureList;
    }

	/*
	 *  ----------------------- BonusCell------------------------
	 */
    public static List<BonusCell> GetBonusCellList(JSONObject bonusesJson)
    {
        // Cells come from the patterns array of the bonus object, one BonusCell per entry in
        // server order.
        List<BonusCell> bonusCellList = new List<BonusCell>();
        List<JSONObject> bonusCellJsonList = bonusesJson["patterns"].GetJsonObjectList();
        bonusCellJsonList.ForEach((JSONObject bonusCellJson) =>
        {
            BonusCell bonusCell = GetBonusCell(bonusCellJson);
            bonusCellList.Add(bonusCell);
        });
        return bonusCellList;
    }

    public static BonusCell GetBonusCell(JSONObject bonusCellJson)
    {
        int type = bonusCellJson["type"].GetAsInteger();
        // The cell's numeric type is converted to GemType before the cell is built from it
        // together with row and column.
        GemType gemType = EnumUtil.ConvertToEnum<GemType>(type);

        int row = bonusCellJson["row"].GetAsInteger();
        int column = bonusCellJson["column"].GetAsInteger();

        BonusCell bonusCell = new BonusCell(gemType, row, column);
        return bonusCell;
    }

	/*
     *  ----------- StageRewardDrop --------------
	 */
    public static List<StageRewardDrop> GetStageRewardDropList(JSONObject stageJson)
    {
        // Reward drops live under items, in buckets keyed "0", "1" and "2" for garbage, equipment
        // and soul stone, and the result lists them in that order. Unlike treasures, no other
        // bucket keys are read.
        List<StageRewardDrop> stageRewardDropList = new List<StageRewardDrop>();
        JSONObject stageRewardDropsJson = stageJson["items"];
        List<StageRewardDrop> garbageDropList = GetStageRewardDropGarbageList(stageRewardDropsJson);
        List<StageRewardDrop> equipmentDropList = GetStageRewardDropEquipmentList(stageRewardDropsJson);
        List<StageRewardDrop> soulStoneDropList = GetStageRewardDropSoulStoneList(stageRewardDropsJson);
        stageRewardDropList.AddRange(garbageDropList);
        stageRewardDropList.AddRange(equipmentDropList);
        stageRewardDropList.AddRange(soulStoneDropList);
        return stageRewardDropList;
    }

    public static List<StageRewardDrop> GetStageRewardDropGarbageList(JSONObject stageRewardDropsJson)
    {
        List<StageRewardDrop> stageRewardDropList = new List<StageRewardDrop>();
        // The three bucket readers differ only in key and builder; each keeps server order, and an
        // empty bucket adds nothing.
        List<JSONObject> stageRewardDropJsonList = stageRewardDropsJson["0"].GetJsonObjectList();
        stageRewardDropJsonList.ForEach((JSONObject stageRewardDropJson) =>
        {
            StageRewardDrop stageRewardDrop = GetStageRewardDropGarbage(stageRewardDropJson);
            stageRewardDropList.Add(stageRewardDrop);
        });
        return stageRewardDropList;
    }

    public static List<StageRewardDrop> GetStageRewardDropEquipmentList(JSONObject stageRewardDropsJson)
    {
        List<StageRewardDrop> stageRewardDropList = new List<StageRewardDrop>();
        List<JSONObject> stageRewardDropJsonList = stageRewardDropsJson["1"].GetJsonObjectList();
        stageRewardDropJsonList.ForEach((JSONObject stageRewardDropJson) =>
        {
            StageRewardDrop stageRewardDrop = GetStageRewardDropEquipment(stageRewardDropJson);
            stageRewardDropList.Add(stageRewardDrop);
        });
        return stageRewardDropList;
    }

    public static List<StageRewardDrop> GetStageRewardDropSoulStoneList(JSONObject stageRewardDropsJson)
    {
        List<StageRewardDrop> stageRewardDropList = new List<StageRewardDrop>();
        List<JSONObject> stageRewardDropJsonList = stageRewardDropsJson["2"].GetJsonObjectList();
        stageRewardDropJsonList.ForEach((JSONObject stageRewardDropJson) =>
        {
            StageRewardDrop stageRewardDrop = GetStageRewardDropSoulStone(stageRewardDropJson);
            stageRewardDropList.Add(stageRewardDrop);
        });
        return stageRewardDropList;
    }

    /// <summary>
    /// Every drop shares id, refID and chance; the equipment builder also reads level, and the
    /// soul-stone builder reads soul.
    /// </summary>
    public static StageRewardDrop GetStageRewardDropGarbage(JSONObject stageRewardDropJson)
    {
        int stageRewardDropID = GetID(stageRewardDropJson);
        RewardGarbage rewardGarbage = new RewardGarbage
        {
            refID = GetRefID(stageRewardDropJson),
        };
        int chance = GetChance(stageRewardDropJson);
        StageRewardDrop stageRewardDrop = new StageRewardDrop(stageRewardDropID, rewardGarbage, chance);
        return stageRewardDrop;
    }

    public static StageRewardDrop GetStageRewardDropEquipment(JSONObject stageRewardDropJson)
    {
        int stageRewardDropID = GetID(stageRewardDropJson);
        RewardEquipment rewardEquipment = new RewardEquipment
        {
            refID = GetRefID(stageRewardDropJson),
            level = stageRewardDropJson["level"].GetAsInteger()
        };
        int chance = GetChance(stageRewardDropJson);
        StageRewardDrop stageRewardDrop = new StageRewardDrop(stageRewardDropID, rewardEquipment, chance);
        return stageRewardDrop;
    }

    public static StageRewardDrop GetStageRewardDropSoulStone(JSONObject stageRewardDropJson)
    {
        int stageRewardDropID = GetID(stageRewardDropJson);
        RewardSoulStone rewardEquipment = new RewardSoulStone
        {
            refID = GetRefID(stageRewardDropJson),
            soulStone = stageRewardDropJson["soul"].GetAsInteger()
        };
        int chance = GetChance(stageRewardDropJson);
        StageRewardDrop stageRewardDrop = new StageRewardDrop(stageRewardDropID, rewardEquipment, chance);
        return stageRewardDrop;
    }

    /// <summary>
    /// These key helpers keep the id, refID and chance key names in one place for the three drop
    /// builders.
    /// </summary>
    private static int GetID(JSONObject json)
    {
        return json["id"].GetAsInteger();
    }

    private static int GetRefID(JSONObject json)
    {
        return json["refID"].GetAsInteger();
    }

    private static int GetChance(JSONObject stageRewardDropJson)
    {
        return stageRewardDropJson["chance"].GetAsInteger();
    }
}
