/*
 * Turns one bonus JSON object into a typed Bonus subclass, with the caller supplying the bonus
 * kind instead of it being read from the JSON. GetBonus dispatches on that kind to one private
 * builder per kind, and each builder reads id and name plus the keys for that kind.
 * GetBonusWithChance wraps GetBonus and also fills chance and priority. An unhandled kind throws
 * ArgumentOutOfRangeException, and any exception raised while parsing is rethrown to the caller.
 */
using System;

public static class BonusParserHelper
{
    /// <summary>
    /// The kind comes from the caller, so the same JSON is read differently per kind; for example a
    /// Coin bonus takes its amount from value while a SoulStone bonus takes it from the soul key.
    /// Values outside the seven handled kinds reach the default branch and throw.
    /// </summary>
    public static Bonus GetBonus (JSONObject bonusJson, BonusTreasureType bonusTreasureType)
    {
        try {
            switch (bonusTreasureType) {
            case BonusTreasureType.Garbage:
                return GetBonusGarbage (bonusJson);

            case BonusTreasureType.Equipment:
                return GetBonusEquipment (bonusJson);

            case BonusTreasureType.SoulStone:
                return GetBonusSoulStone (bonusJson);

            case BonusTreasureType.Diamond:
                return GetBonusDiamond (bonusJson);

            case BonusTreasureType.Coin:
                return GetBonusCoin (bonusJson);

            case BonusTreasureType.Buff:
                return GetBonusBuff (bonusJson);
            
            case BonusTreasureType.Energy:
                return GetBonusEnergy (bonusJson);

            default:
                throw new ArgumentOutOfRangeException ("BonusTreasureType out of range.");
            }
        } catch (Exception e) {
            throw e;
        }
    }

    /// <summary>
    /// Chance and priority are read only after the kind-specific parse succeeds, so a failure in
    /// GetBonus means these keys are never read; both are set on the returned base Bonus object.
    /// </summary>
    public static Bonus GetBonusWithChance (JSONObject bonusJson, BonusTreasureType bonusTreasureType)
    {
        try {
            Bonus bonus = GetBonus (bonusJson, bonusTreasureType);
            bonus.chance = bonusJson ["chance"].GetAsInteger ();
            bonus.priority = bonusJson ["priority"].GetAsInteger ();
            return bonus;
        
        } catch (Exception e) {
            throw e;
        }
    }

    private static BonusGarbage GetBonusGarbage (JSONObject bonusJson)
    {
        BonusGarbage bonus = new BonusGarbage () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            refID = bonusJson ["refID"].GetAsInteger ()
        };
        return bonus;
    }

    private static BonusEquipment GetBonusEquipment (JSONObject bonusJson)
    {
        BonusEquipment bonus = new BonusEquipment () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            refID = bonusJson ["refID"].GetAsInteger (),
            level = bonusJson ["level"].GetAsInteger ()
        };
        return bonus;
    }

    private static BonusSoulStone GetBonusSoulStone (JSONObject bonusJson)
    {
        // Unlike the other kinds, the amount comes from the soul key and is stored in soulStone,
        // with refID kept alongside it.
        BonusSoulStone bonus = new BonusSoulStone () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            refID = bonusJson ["refID"].GetAsInteger (),
            soulStone = bonusJson ["soul"].GetAsInteger ()
        };
        return bonus;
    }

    private static BonusDiamond GetBonusDiamond (JSONObject bonusJson)
    {
        BonusDiamond bonus = new BonusDiamond () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            value = bonusJson ["value"].GetAsInteger ()
        };
        return bonus;
    }

    private static BonusCoin GetBonusCoin (JSONObject bonusJson)
    {
        BonusCoin bonus = new BonusCoin () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            value = bonusJson ["value"].GetAsInteger ()
        };
        return bonus;
    }

    private static BonusBuff GetBonusBuff (JSONObject bonusJson)
    {
        // The buff type is parsed first because it is used twice: once stored on the bonus and
        // once as the key for the icon lookup.
        var buffType = (BuffType)bonusJson ["buffType"].GetAsInteger ();

        // skillType is always SkillType.Buff whatever the JSON holds, and pathIcon is the path of
        // the model registered for this buff type in the buff container's buffTypeModelDict.
        BonusBuff bonus = new BonusBuff () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            buffType = buffType,
            skillType = SkillType.Buff,
            value = bonusJson ["value"].GetAsInteger (),
            turn = bonusJson ["turn"].GetAsInteger (),
            frequency = bonusJson ["frequency"].GetAsInteger (),
            pathIcon = Singleton<BuffModelContainer>.Instance.buffTypeData.buffTypeModelDict [buffType].path
        };
        return bonus;
    }

    /// <summary>
    /// The declared return type is the base Bonus, but the object built is a BonusEnergy carrying
    /// id, name and value, like the Diamond and Coin builders.
    /// </summary>
    private static Bonus GetBonusEnergy (JSONObject bonusJson)
    {
        BonusEnergy bonus = new BonusEnergy () {
            id = bonusJson ["id"].GetAsInteger (),
            name = bonusJson ["name"].GetAsString (),
            value = bonusJson ["value"].GetAsInteger ()
        };
        return bonus;
    }

}
