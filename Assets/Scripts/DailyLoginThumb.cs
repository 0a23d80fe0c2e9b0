/*
 * Renders one daily login reward cell. Init sets the day label, icon and either an amount label or
 * a row of star children, depending on the reward type. SetStamp, SetPassStamp and SetClaimed then
 * change the cell's state.
 */
using UnityEngine;

public class DailyLoginThumb : MonoBehaviour
{
	public UI2DSprite icon;
	public UI2DSprite border;
	public UILabel day;
	public UILabel rewardName;
	public UIGrid grid;
	public GameObject star;
	public GameObject glow;
	public GameObject stamp;

	public void Init(DailyLoginData dailyData)
	{
		// The day number is wrapped in an NGUI color tag, and [-] ends the color.
		day.text = Localization.Get("system_day")+" [3DFF00FF]"+dailyData.dayOfMonth+"[-]";
		// The reward is cast to the subclass that matches its type. A type without a case leaves
		// the icon and labels as they were.
		switch (dailyData.reward.type) {
		case RewardType.Coin:
			icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("gold_reward");
			var goldReward = (RewardCoin)dailyData.reward;
			rewardName.text = "x"+goldReward.value.ToCurrency();
			break;
		case RewardType.Diamond:
			icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("diamon_reward");
			var diamondReward = (RewardDiamond)dailyData.reward;
			rewardName.text = "x"+diamondReward.value.ToCurrency();
			break;
		case RewardType.Equipment:
			var equiReward = (RewardEquipment)dailyData.reward;
			var equipment = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID(equiReward.refID);
			icon.sprite2D = equipment.GetSprite();
			// One star child is added to the grid per star level, and enabling the grid lets it
			// lay them out.
			for (var i = 0; i < equipment.star; i++) {
				MonoSingleton<GameObjectUtil>.Instance.AddChild(grid.gameObject, star);
			}
			grid.enabled = true;
			break;
		case RewardType.Garbage:
			var garbageReward = (RewardGarbage)dailyData.reward;
			var garbage = Singleton<InventoryModelContainer>.Instance.GetGarbageByRefID(garbageReward.refID);
			icon.sprite2D = garbage.GetSprite();
			for (var i = 0; i < garbage.star; i++) {
				MonoSingleton<GameObjectUtil>.Instance.AddChild(grid.gameObject, star);
			}
			grid.enabled = true;
			break;
		case RewardType.SoulStone:
			var soulStoneReward = (RewardSoulStone)dailyData.reward;
			var soulStone = new SoulStone();
			soulStone.refId = soulStoneReward.refID;
			soulStone.soul = soulStoneReward.soulStone;
			// The star count comes from the guardian model with the same refID, not from the
			// reward.
			soulStone.star = (int)Singleton<GuardianModelContainer>.Instance.GetGuardianByRefID(soulStoneReward.refID).star;
			icon.sprite2D = soulStone.GetSprite();
			for (var i = 0; i < soulStone.star; i++) {
				MonoSingleton<GameObjectUtil>.Instance.AddChild(grid.gameObject, star);
			}
			grid.enabled = true;
			break;
		}
	}

	public void SetClaimed()
	{
		glow.gameObject.SetActive (false);
		SetDim ();
	}

	public void SetDim ()
	{
		// Gray at 150 of 255 per channel with full alpha marks the cell as used.
		var color = new Color32 (150, 150, 150, 255);
		border.color = color;
		icon.color = color;
	}

	public void SetStamp(bool setStamp) {
		stamp.SetActive (setStamp);
	}

	public void SetPassStamp() {
		// Disabling the tweener shows the stamp at once without its scale animation, which suits
		// days that are already past.
		stamp.GetComponent<UITweener> ().enabled = false;
		stamp.SetActive (true);
		SetClaimed ();
	}
}
