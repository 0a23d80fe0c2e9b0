/*
 * Turns one reward JSON object into a typed Reward subclass, reading the kind from the object's
 * own type field. GetReward dispatches on that kind to one private builder per kind; the item
 * kinds also read refID, and every kind reads its amount from value. An unhandled type throws
 * ArgumentOutOfRangeException and parse errors are rethrown to the caller.
 */
using System;

public static class RewardParserHelper
{
    public static Reward GetReward (JSONObject rewardJson)
    {
        try {
            // The integer is cast without a range check, so an unknown number only fails when it
            // reaches the default branch.
            var rewardType = (RewardType)rewardJson ["type"].GetAsInteger ();

            switch (rewardType) {
            case RewardType.Garbage:
                return GetRewardGarbage (rewardJson);

            case RewardType.Equipment:
                return GetRewardEquipment (rewardJson);

            case RewardType.SoulStone:
                return GetRewardSoulStone (rewardJson);

            case RewardType.Diamond:
                return GetRewardDiamond (rewardJson);

            case RewardType.Coin:
                return GetRewardCoin (rewardJson);

            case RewardType.Energy:
                return GetRewardEnergy (rewardJson);

            default:
                throw new ArgumentOutOfRangeException ();
            }
        
        } catch (Exception e) {
            throw e;
        }
    }

    private static RewardGarbage GetRewardGarbage (JSONObject rewardJson)
    {
        RewardGarbage reward = new RewardGarbage () {
            refID = rewardJson ["refID"].GetAsInteger (),
            value = rewardJson ["value"].GetAsInteger ()
        };
        return reward;
    }

    private static RewardEquipment GetRewardEquipment (JSONObject rewardJson)
    {
        RewardEquipment reward = new RewardEquipment () {
            refID = rewardJson ["refID"].GetAsInteger (),
            level = rewardJson ["level"].GetAsInteger (),
            value = rewardJson ["value"].GetAsInteger ()
        };
        return reward;
    }

    /// <summary>
    /// The amount is read from value but stored in soulStone, whereas the bonus parser reads the
    /// same field from the soul key.
    /// </summary>
    private static RewardSoulStone GetRewardSoulStone (JSONObject rewardJson)
    {
        RewardSoulStone reward = new RewardSoulStone () {
            refID = rewardJson ["refID"].GetAsInteger (),
            soulStone = rewardJson ["value"].GetAsInteger ()
            
        };
        return reward;
    }

    /// <summary>
    /// Diamond, coin and energy rewards carry only an amount, with no refID.
    /// </summary>
    private static RewardDiamond GetRewardDiamond (JSONObject rewardJson)
    {
        RewardDiamond reward = new RewardDiamond () {
            value = rewardJson ["value"].GetAsInteger ()
        };
        return reward;
    }

    private static RewardCoin GetRewardCoin (JSONObject rewardJson)
    {
        RewardCoin reward = new RewardCoin () {
            value = rewardJson ["value"].GetAsInteger ()
        };
        return reward;
    }

    private static RewardEnergy GetRewardEnergy (JSONObject rewardJson)
    {
        RewardEnergy reward = new RewardEnergy () {
            value = rewardJson ["value"].GetAsInteger ()
        };
        return reward;
    }

}
