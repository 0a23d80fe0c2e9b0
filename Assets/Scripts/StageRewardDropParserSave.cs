/*
 * Turns stage reward drops into a JSONObject nested under "items". Drops are first split into
 * garbage, equipment and soul-stone lists by their reward type. Each list is then serialized by
 * GetStageRewardDropTypeListJsonData, which calls a per-type writer. That writer casts the reward
 * to its concrete class and writes refID, the type's own fields, and the drop's chance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageRewardDropParserSave
{
  /// <summary>
  /// The result looks like {"items": {garbageKey: [...], equipmentKey: [...], soulStoneKey:
  /// [...]}}. Keys are the EnumUtil.GetIntToString strings for those three reward types.
  /// </summary>
  public static JSONObject GetAllStageRewardDropJsonData(List<StageRewardDrop> stageRewardDropList)
  {
    List<StageRewardDrop> stageRewardDropGarbageList = new List<StageRewardDrop>();
    List<StageRewardDrop> stageRewardDropEquipmentList = new List<StageRewardDrop>();
    List<StageRewardDrop> stageRewardDropSoulStoneList = new List<StageRewardDrop>();

    stageRewardDropList.ForEach(stageRewardDrop =>
    {
      Reward rewardItem = stageRewardDrop.reward;
      // Only these three reward types are allowed here. Any other type throws and aborts the whole
      // serialization.
      switch (rewardItem.type)
      {
        case RewardType.Garbage:
          stageRewardDropGarbageList.Add(stageRewardDrop);
          break;
        case RewardType.Equipment:
          stageRewardDropEquipmentList.Add(stageRewardDrop);
          break;
        case RewardType.SoulStone:
          stageRewardDropSoulStoneList.Add(stageRewardDrop);
          break;
        default:
          throw new ArgumentOutOfRangeException("RewardType is not in stage reward drop type.");
      }
    });

    // All three keys are always written, in a fixed order. For example, one equipment drop gives
    // an equipment list of one object and two empty lists.
    JSONObject stageRewardDropItemJsonData = new JSONObject();
    stageRewardDropItemJsonData.AddField(EnumUtil.GetIntToString(RewardType.Garbage),
      GetStageRewardDropTypeListJsonData(stageRewardDropGarbageList));
    stageRewardDropItemJsonData.AddField(EnumUtil.GetIntToString(RewardType.Equipment),
      GetStageRewardDropTypeListJsonData(stageRewardDropEquipmentList));
    stageRewardDropItemJsonData.AddField(EnumUtil.GetIntToString(RewardType.SoulStone),
      GetStageRewardDropTypeListJsonData(stageRewardDropSoulStoneList));

    JSONObject stageRewardItemDataJsonData = new JSONObject();
    stageRewardItemDataJsonData.AddField("items", stageRewardDropItemJsonData);

    return stageRewardItemDataJsonData;
  }

  /// <summary>
  /// Although each call gets a single-type list, every drop is switched on its own reward type
  /// again. This means a mixed list is still written correctly entry by entry.
  /// </summary>
  public static JSONObject GetStageRewardDropTypeListJsonData(List<StageRewardDrop> stageRewardDropList)
  {
    JSONObject stageRewardDropTypeListJson = new JSONObject();

    if (stageRewardDropList.Count > 0)
    {
      stageRewardDropList.ForEach(stageRewardDrop =>
      {
        JSONObject stageRewardDropJsonData = null;

        Reward reward = stageRewardDrop.reward;
        switch (reward.type)
        {
          case RewardType.Garbage:
            stageRewardDropJsonData = GetStageRewardGarbageDropJsonData(stageRewardDrop);
            break;
          case RewardType.Equipment:
            stageRewardDropJsonData = GetStageRewardEquipmentDropJsonData(stageRewardDrop);
            break;
          case RewardType.SoulStone:
            stageRewardDropJsonData = GetStageRewardSoulStoneDropJsonData(stageRewardDrop);
            break;
          default:
            throw new ArgumentOutOfRangeException("RewardType is not in stage reward drop type.");
        }

        stageRewardDropTypeListJson.Add(stageRewardDropJsonData);
      });
    }
    else
    {
      // An empty list is written as an explicit empty list, so its key never holds a bare object.
      stageRewardDropTypeListJson.SetAsEmptyList();
    }

    return stageRewardDropTypeListJson;
  }

  /// <summary>
  /// Writes refID and value from the garbage reward, plus chance from the drop itself. For example,
  /// refID 5, value 2 and chance 30 give {refID:5, value:2, chance:30}.
  /// </summary>
  public static JSONObject GetStageRewardGarbageDropJsonData(StageRewardDrop stageRewardGarbageDrop)
  {
    JSONObject stageRewardGarbageJsonData = new JSONObject();

    // The cast requires the reward to be a RewardGarbage. A reward whose type says Garbage but
    // whose class differs throws an InvalidCastException.
    RewardGarbage rewardGarbage = (RewardGarbage) stageRewardGarbageDrop.reward;
    stageRewardGarbageJsonData.AddField("refID", rewardGarbage.refID);
    stageRewardGarbageJsonData.AddField("value", rewardGarbage.value);
    stageRewardGarbageJsonData.AddField("chance", stageRewardGarbageDrop.chance);

    return stageRewardGarbageJsonData;
  }

  /// <summary>
  /// Like garbage, but it also writes the equipment level between value and chance.
  /// </summary>
  public static JSONObject GetStageRewardEquipmentDropJsonData(StageRewardDrop stageRewardEquipmentDrop)
  {
    JSONObject stageRewardEquipmentJsonData = new JSONObject();

    RewardEquipment rewardEquipment = (RewardEquipment) stageRewardEquipmentDrop.reward;
    stageRewardEquipmentJsonData.AddField("refID", rewardEquipment.refID);
    stageRewardEquipmentJsonData.AddField("value", rewardEquipment.value);
    stageRewardEquipmentJsonData.AddField("level", rewardEquipment.level);
    stageRewardEquipmentJsonData.AddField("chance", stageRewardEquipmentDrop.chance);

    return stageRewardEquipmentJsonData;
  }

  /// <summary>
  /// Soul-stone drops carry no value field. Their soulStone count is written under the key "soul".
  /// </summary>
  public static JSONObject GetStageRewardSoulStoneDropJsonData(StageRewardDrop stageRewardSoulStoneDrop)
  {
    JSONObject stageRewardSoulStoneJsonData = new JSONObject();

    RewardSoulStone rewardSoulStone = (RewardSoulStone) stageRewardSoulStoneDrop.reward;
    stageRewardSoulStoneJsonData.AddField("refID", rewardSoulStone.refID);
    stageRewardSoulStoneJsonData.AddField("soul", rewardSoulStone.soulStone);
    stageRewardSoulStoneJsonData.AddField("chance", stageRewardSoulStoneDrop.chance);

    return stageRewardSoulStoneJsonData;
  }
}
