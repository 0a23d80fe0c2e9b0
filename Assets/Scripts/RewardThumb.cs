/*
 * Renders one reward as a name label, a value label and an optional mini icon, choosing what to
 * show from the reward's type and casting it to the matching Reward subclass.
 */
using UnityEngine;

public class RewardThumb : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel valueLabel;
    public UI2DSprite miniIcon;

    private Reward rewardData;

    public void Init(Reward rewardData)
    {
        this.rewardData = rewardData;
        SetReward();
    }

    /// <summary>
    /// Clearing first keeps a reused thumb from showing the previous reward; a type with no case
    /// below leaves it blank.
    /// </summary>
    private void ResetView()
    {
        nameLabel.text = string.Empty;
        valueLabel.text = string.Empty;
        miniIcon.enabled = false;
    }

    private void SetReward()
    {
        ResetView();
        switch (rewardData.type)
        {
            case RewardType.Equipment:
                // Each cast needs rewardData to be the subclass matching its type, or it throws
                // InvalidCastException.
                RewardEquipment rewardEquipment = (RewardEquipment)rewardData;
                // Item names come from the inventory model by refID, and counts show as x followed
                // by the formatted value.
                nameLabel.text = Main.InventoryManager.modelContainer.GetEquipmentByRefID(rewardEquipment.refID).name;
                valueLabel.text = "x " + rewardEquipment.value.ToCurrency();
                break;
            case RewardType.Garbage:
                RewardGarbage rewardGarbage = (RewardGarbage)rewardData;
                nameLabel.text = Main.InventoryManager.modelContainer.GetGarbageByRefID(rewardGarbage.refID).name;
                valueLabel.text = "x " + rewardGarbage.value.ToCurrency();
                break;
            case RewardType.SoulStone:
                RewardSoulStone rewardSoulStone = (RewardSoulStone)rewardData;
                // Soul stones show only the guardian name; the value label stays empty and no icon
                // is shown.
                nameLabel.text = Main.GuardianManager.modelContainer.GetGuardianByRefID(rewardSoulStone.refID).name;
                break;

            case RewardType.Coin:
                RewardCoin rewardCoin = (RewardCoin)rewardData;
                // Currencies use a localized name, the bare formatted value and a mini icon, which
                // must be re-enabled after ResetView hid it.
                nameLabel.text = Localization.Get("system_label_coin");
                valueLabel.text = rewardCoin.value.ToCurrency();
                miniIcon.enabled = true;
                miniIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gold");
                break;
            case RewardType.Diamond:
                RewardDiamond rewardDiamond = (RewardDiamond)rewardData;
                nameLabel.text = Localization.Get("system_label_diamond");
                valueLabel.text = rewardDiamond.value.ToCurrency();
                miniIcon.enabled = true;
                miniIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gem");
                break;
            case RewardType.Energy:
                RewardEnergy rewardEnergy = (RewardEnergy)rewardData;
                nameLabel.text = Localization.Get("system_label_energy");
                valueLabel.text = rewardEnergy.value.ToCurrency();
                miniIcon.enabled = true;
                miniIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_energy");
                break;
        }
    }
}
