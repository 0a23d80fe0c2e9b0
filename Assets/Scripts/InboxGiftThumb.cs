/*
 * Displays one gift: title, time left until expiry, sender, message and reward view, plus an icon
 * chosen by reward type. Accept sends the gift's id to the inbox manager.
 */
using System;
using UnityEngine;

public class InboxGiftThumb : MonoBehaviour
{
    public UILabel title;
    public UILabel message;
    public UILabel time;
    public UILabel soul;
    public UILabel sender;
    public UI2DSprite icon;

    public GameObject soulIcon;
    public GameObject acceptButton;
    public RewardThumb rewardThumb;

    private GiftData giftData;

    public void Init(GiftData giftData)
    {
        this.giftData = giftData;

        title.text = giftData.title;
        // The time text is the span from the current time to the expiry date, as formatted by
        // TimeUtil.
        time.text = MonoSingleton<TimeUtil>.Instance.GetTimeSpan(TimeManager.Now, giftData.expireDate);
        sender.text = $"From : {giftData.sender}";
        message.text = giftData.message;
        rewardThumb.Init(giftData.reward);
        SetGiftReward(giftData.reward);

        // Assigning replaces any earlier handler, and the lambda reads the field, so it always
        // uses the gift from the latest Init.
        UIEventListener.Get(acceptButton).onClick = (go) =>
        {
            MonoInstance<InboxManager>.Instance.GiftReceive(this.giftData.giftID);
        };
    }

    private void SetGiftReward(Reward reward)
    {
        switch (reward.type)
        {
            case RewardType.Garbage:
            case RewardType.Equipment:
                var item = Singleton<InventoryModelContainer>.Instance.GetItemByReward(reward);
                icon.sprite2D = item.GetSprite();
                break;
            case RewardType.SoulStone:
                // Soul stones are cast from the inventory item so their soul value can be shown.
                // The soul icon is only ever activated here, never turned off.
                var soulStone = (SoulStone)Singleton<InventoryModelContainer>.Instance.GetItemByReward(reward);
                icon.sprite2D = soulStone.GetSprite();
                soulIcon.SetActive(true);
                soul.text = soulStone.soul.ToCurrency();
                break;
            case RewardType.Coin:
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("gold_reward");
                break;
            case RewardType.Diamond:
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("diamon_reward");
                break;
            case RewardType.Energy:
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("energy_gift");
                break;
            // Any other reward type throws here, after the labels and reward view have already
            // been filled.
            default:
                throw new ArgumentOutOfRangeException();
        }


    }
}
