/*
 * Turns bonus data into JSONObject trees. Bonus cells become a "patterns" list of type/row/column
 * objects. Treasures are first split by their type field into seven typed lists. Each list is then
 * serialized by GetBonusTypeListJsonData, which hands every entry to the matching per-type writer.
 * The result is nested under a "treasures" object.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class BonusParserSave : MonoBehaviour
{
  public static JSONObject GetAllBonusCellPatternJsonData(List<BonusCell> bonusCellList)
  {
    // The returned shape is {"patterns": [ {type,row,column}, ... ]}.
    JSONObject bonusCellListJson = new JSONObject();

    if (bonusCellList.Count > 0)
    {
      bonusCellList.ForEach(bonusCell =>
      {
        JSONObject bonusCellJson = GetBonusCellPatternJsonData(bonusCell);
        bonusCellListJson.Add(bonusCellJson);
      });
    }
    else
    {
      // SetAsEmptyList makes "patterns" hold an empty list when there are no cells, rather than a
      // bare new object.
      bonusCellListJson.SetAsEmptyList();
    }

    JSONObject bonusCellListDataJson = new JSONObject();
    bonusCellListDataJson.AddField("patterns", bonusCellListJson);

    return bonusCellListDataJson;
  }

  public static JSONObject GetBonusCellPatternJsonData(BonusCell bonusCell)
  {
    JSONObject bonusCellJson = new JSONObject();
    // The cell type enum is written as its integer value.
    bonusCellJson.AddField("type", (int) bonusCell.cellType);
    bonusCellJson.AddField("row", bonusCell.row);
    bonusCellJson.AddField("column", bonusCell.column);

    return bonusCellJson;
  }

  public static JSONObject GetAllBonusTreasureJsonData(List<Bonus> bonusTreasureList)
  {
    // One bucket for each treasure type, so each type ends up under its own key.
    List<BonusGarbage> bonusGarbageList = new List<BonusGarbage>();
    List<BonusEquipment> bonusEquipmentList = new List<BonusEquipment>();
    List<BonusSoulStone> bonusSoulStoneList = new List<BonusSoulStone>();
    List<BonusDiamond> bonusDiamondList = new List<BonusDiamond>();
    List<BonusCoin> bonusCoinList = new List<BonusCoin>();
    List<BonusBuff> bonusBuffList = new List<BonusBuff>();
    List<BonusEnergy> bonusEnergyList = new List<BonusEnergy>();

    bonusTreasureList.ForEach(bonusTreasure =>
    {
      switch (bonusTreasure.type)
      {
        case BonusTreasureType.Garbage:
          // The cast relies on the type field matching the runtime class. A mismatch throws an
          // InvalidCastException here.
          bonusGarbageList.Add((BonusGarbage) bonusTreasure);
          break;
        case BonusTreasureType.Equipment:
          bonusEquipmentList.Add((BonusEquipment) bonusTreasure);
          break;
        case BonusTreasureType.SoulStone:
          bonusSoulStoneList.Add((BonusSoulStone) bonusTreasure);
          break;
        case BonusTreasureType.Diamond:
          bonusDiamondList.Add((BonusDiamond) bonusTreasure);
          break;
        case BonusTreasureType.Coin:
          bonusCoinList.Add((BonusCoin) bonusTreasure);
          break;
        case BonusTreasureType.Buff:
          bonusBuffList.Add((BonusBuff) bonusTreasure);
          break;
        case BonusTreasureType.Energy:
          bonusEnergyList.Add((BonusEnergy) bonusTreasure);
          break;
        default:
          // A type outside these seven cases throws, and serialization stops; nothing is returned.
          throw new ArgumentOutOfRangeException();
      }
    });

    // All seven keys are written every time, even when empty. For example, two coins and one buff
    // give a Coin list of two objects, a Buff list of one, and five empty lists. Keys are the
    // strings EnumUtil.GetIntToString returns for each type.
    JSONObject bonusTreasureListJsonData = new JSONObject();
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Garbage),
      GetBonusTypeListJsonData(bonusGarbageList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Equipment),
      GetBonusTypeListJsonData(bonusEquipmentList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.SoulStone),
      GetBonusTypeListJsonData(bonusSoulStoneList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Diamond),
      GetBonusTypeListJsonData(bonusDiamondList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Coin),
      GetBonusTypeListJsonData(bonusCoinList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Buff),
      GetBonusTypeListJsonData(bonusBuffList));
    bonusTreasureListJsonData.AddField(EnumUtil.GetIntToString(BonusTreasureType.Energy),
      GetBonusTypeListJsonData(bonusEnergyList));

    JSONObject bonusTreasureListDataJson = new JSONObject();
    bonusTreasureListDataJson.AddField("treasures", bonusTreasureListJsonData);

    return bonusTreasureListDataJson;
  }

  /// <summary>
  /// Serializes one typed list. Each entry is dispatched by its runtime class to the writer for
  /// that class, and the results are collected in input order.
  /// </summary>
  public static JSONObject GetBonusTypeListJsonData<T>(List<T> bonusList) where T : Bonus
  {
    JSONObject bonusTypeListJsonData = new JSONObject();

    if (bonusList.Count > 0)
    {
      bonusList.ForEach(bonus =>
      {
        JSONObject bonusJsonData = null;

        // The checks run in order and the first match wins. An element matching none of the seven
        // classes throws an ApplicationException.
        if (bonus is BonusGarbage)
        {
          // The generic value is cast through object before the downcast to the concrete bonus
          // class.
          BonusGarbage bonusGarbage = (BonusGarbage) (object) bonus;
          bonusJsonData = GetBonusGarbageJsonData(bonusGarbage);
        }
        else if (bonus is BonusEquipment)
        {
          BonusEquipment bonusEquipment = (BonusEquipment) (object) bonus;
          bonusJsonData = GetBonusEquipmentJsonData(bonusEquipment);
        }
        else if (bonus is BonusSoulStone)
        {
          BonusSoulStone bonusSoulStone = (BonusSoulStone) (object) bonus;
          bonusJsonData = GetBonusSoulStoneJsonData(bonusSoulStone);
        }
        else if (bonus is BonusDiamond)
        {
          BonusDiamond bonusDiamond = (BonusDiamond) (object) bonus;
          bonusJsonData = GetBonusDiamondJsonData(bonusDiamond);
        }
        else if (bonus is BonusCoin)
        {
          BonusCoin bonusCoin = (BonusCoin) (object) bonus;
          bonusJsonData = GetBonusCoinJsonData(bonusCoin);
        }
        else if (bonus is BonusBuff)
        {
          BonusBuff bonusBuff = (BonusBuff) (object) bonus;
          bonusJsonData = GetBonusBuffJsonData(bonusBuff);
        }
        else if (bonus is BonusEnergy)
        {
          BonusEnergy bonusEnergy = (BonusEnergy) (object) bonus;
          bonusJsonData = GetBonusEnergyJsonData(bonusEnergy);
        }
        else
        {
          throw new ApplicationException("Can't Find Bonus Type Json");
        }

        bonusTypeListJsonData.Add(bonusJsonData);
      });
    }
    else
    {
      // An empty bucket is still written as an empty list, so every type key holds a list.
      bonusTypeListJsonData.SetAsEmptyList();
    }

    return bonusTypeListJsonData;
  }

  /// <summary>
  /// Appends the "chance" and "priority" fields of bonus to an existing bonus object. Both
  /// arguments are annotated as not null.
  /// </summary>
  public static void AddChanceAndPriorityToBonusJson([NotNull] JSONObject bonusJson, [NotNull] Bonus bonus)
  {
    bonusJson.AddField("chance", bonus.chance);
    bonusJson.AddField("priority", bonus.priority);
  }

  /// <summary>
  /// Garbage, equipment and soul-stone entries all carry id, name and refID. Equipment adds level.
  /// </summary>
  public static JSONObject GetBonusGarbageJsonData(BonusGarbage bonusGarbage)
  {
    JSONObject bonusGarbageJson = new JSONObject();
    bonusGarbageJson.AddField("id", bonusGarbage.id);
    bonusGarbageJson.AddField("name", bonusGarbage.name);
    bonusGarbageJson.AddField("refID", bonusGarbage.refID);

    return bonusGarbageJson;
  }

  public static JSONObject GetBonusEquipmentJsonData(BonusEquipment bonusEquipment)
  {
    JSONObject bonusEquipmentJson = new JSONObject();
    bonusEquipmentJson.AddField("id", bonusEquipment.id);
    bonusEquipmentJson.AddField("name", bonusEquipment.name);
    bonusEquipmentJson.AddField("refID", bonusEquipment.refID);
    bonusEquipmentJson.AddField("level", bonusEquipment.level);

    return bonusEquipmentJson;
  }

  public static JSONObject GetBonusSoulStoneJsonData(BonusSoulStone bonusSoulStone)
  {
    JSONObject bonusSoulStoneJson = new JSONObject();
    bonusSoulStoneJson.AddField("id", bonusSoulStone.id);
    bonusSoulStoneJson.AddField("name", bonusSoulStone.name);
    bonusSoulStoneJson.AddField("refID", bonusSoulStone.refID);
    // The soulStone field is written under the key "soul".
    bonusSoulStoneJson.AddField("soul", bonusSoulStone.soulStone);

    return bonusSoulStoneJson;
  }

  /// <summary>
  /// Diamond, coin and energy entries all share the id/name/value shape.
  /// </summary>
  public static JSONObject GetBonusDiamondJsonData(BonusDiamond bonusDiamond)
  {
    JSONObject bonusDiamondJson = new JSONObject();
    bonusDiamondJson.AddField("id", bonusDiamond.id);
    bonusDiamondJson.AddField("name", bonusDiamond.name);
    bonusDiamondJson.AddField("value", bonusDiamond.value);

    return bonusDiamondJson;
  }

  public static JSONObject GetBonusCoinJsonData(BonusCoin bonusCoin)
  {
    JSONObject bonusCoinJson = new JSONObject();
    bonusCoinJson.AddField("id", bonusCoin.id);
    bonusCoinJson.AddField("name", bonusCoin.name);
    bonusCoinJson.AddField("value", bonusCoin.value);

    return bonusCoinJson;
  }

  public static JSONObject GetBonusBuffJsonData(BonusBuff bonusBuff)
  {
    JSONObject bonusBuffJson = new JSONObject();
    bonusBuffJson.AddField("id", bonusBuff.id);
    bonusBuffJson.AddField("name", bonusBuff.name);
    // The buff type is stored as its integer value. The entry also records value, turn and
    // frequency.
    bonusBuffJson.AddField("buffType", (int) bonusBuff.buffType);
    bonusBuffJson.AddField("value", bonusBuff.value);
    bonusBuffJson.AddField("turn", bonusBuff.turn);
    bonusBuffJson.AddField("frequency", bonusBuff.frequency);

    return bonusBuffJson;
  }

  public static JSONObject GetBonusEnergyJsonData(BonusEnergy bonusEnergy)
  {
    JSONObject bonusEnergyJson = new JSONObject();
    bonusEnergyJson.AddField("id", bonusEnergy.id);
    bonusEnergyJson.AddField("name", bonusEnergy.name);
    bonusEnergyJson.AddField("value", bonusEnergy.value);

    return bonusEnergyJson;
  }
}
