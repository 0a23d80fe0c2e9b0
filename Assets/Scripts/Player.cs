/*
 * Keeps the signed-in player's state in memory and applies each server response to it through the
 * UpdatePlayer overloads. Most overloads overwrite coin and diamond totals, then swap in the
 * server's guardian, inventory, quest or stage collections. The collection swaps go through
 * private helpers that first compare old data with new to set "new item" flags in
 * playerNotification and SaveManager. CheckEnergy and EnergyIncrease form a loop that schedules
 * and requests one energy point at a time until energy reaches the level's maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Player : User {
	
	/// <summary>
	/// Has no backing field: the getter returns TimeManager.Now and the setter hands the server
	/// time to TimeManager, so a read after a write returns whatever TimeManager reports.
	/// </summary>
	public DateTime timeStamp {
		get {
			return TimeManager.Now;
		}
		set {
			TimeManager.SetSefetyTime (value);
		}
	}
	
	public override Gender gender {
		get {
			return _gender;
		}
		
		// The three asset paths are rebuilt here, so assigning _gender directly elsewhere would
		// leave them stale. For a gender whose ToString is "Female", playerPathByte becomes
		// "Character/character_female/character_female" and playerLinkageName "character_female".
		set {
			_gender = value;
			playerPathByte = "Character/character_" + _gender.ToString().ToLower() + "/character_" + _gender.ToString().ToLower();
			playerPathTexture = "Character/character_" + _gender.ToString().ToLower() + "/";
			playerLinkageName = "character_" + _gender.ToString().ToLower();
		}
	}
	
	public string playerPathByte;
	public string playerPathTexture;
	public string playerLinkageName;
	
	public string jalnorexSdkToken;
	public string authToken;
	public int appVersion;
	
	public string storeUrl;
	
	/*Player*/
	public bool isCreatedCharacter;
	
	/// <summary>
	/// Obscured types from the CodeStage AntiCheat library store their values in an encoded form in
	/// memory; the UpdatePlayer overloads cast plain server ints into them.
	/// </summary>
	public ObscuredInt playerDiamond, playerCoin, playerTicket, exp;
	public ObscuredInt currentTutorial;
	public ObscuredBool isFriendCodeRedeemed;
	public PlayerEnergy energy;
	public PlayerFreeGacha freeGacha;
	public PlayerTrainings trainings;
	public PlayerGuardians guardians;
	public PlayerStages stages;
	public PlayerAchievements achievements;
	public PlayerDailyQuests dailyQuests;
	/// <summary>
	/// Only these two components are created inline; the other component fields stay null until a
	/// server response assigns them.
	/// </summary>
	public PlayerDailyLogin dailyLogin = new PlayerDailyLogin();
	public ObscuredBool isTutorialComplete = true;
	public PlayerTutorials playerTutorials;
	public PlayerNotification playerNotification = new PlayerNotification();
	
	/// <summary>
	/// The existing energy timer is always cleared first, so calling this again replaces the timer
	/// instead of adding a second one. A full bar leaves no timer running.
	/// </summary>
	public void CheckEnergy () {
		Main.PG_TimeManager.ClearEnergyModel ();
		
		if (energy.value < baseLevelStatus.maxEnergy) {
			// The next point is due a fixed number of seconds after the energy's own timeStamp,
			// not after now.
			DateTime endTimeUpdateBar = energy.timeStamp.AddSeconds (PGConstants.ENERGY_INCREASE_TIME_SECONDS_PER_ENERGY);
			
			TimeModel timeModel = new TimeModel (
				endTimeUpdateBar, TimeManager.Now, EnergyIncrease, null
			);
			Main.PG_TimeManager.SetEnergyTimeModel (timeModel);
		}
	}
	/// <summary>
	/// Sets onReadyToCounter to false while the request is pending and back to true only on
	/// success. The success path calls CheckEnergy again, which continues the one-point-at-a-time
	/// loop until energy is full.
	/// </summary>
	public void EnergyIncrease () {
		Main.PG_TimeManager.onReadyToCounter = false;
		
		MonoSingleton<EnergyAPI>.Instance.Increase (
			delegate (int code, string message, EnergyIncreaseResult energyIncreaseResult) {
				if (API_Code.CodeIsSuccess(code)) {
					Main.PG_TimeManager.onReadyToCounter = true;
					
					energy = energyIncreaseResult.energy;
					
					// The server time goes to TimeManager before CheckEnergy builds the next
					// TimeModel, which takes TimeManager.Now as its start.
					timeStamp = energyIncreaseResult.timeStamp;
					CheckEnergy ();
					
					MonoInstance<StatusBar>.Instance.SetEnergyLabel ((int)energy.value, baseLevelStatus.maxEnergy);
					
				} else {
					// Both dialog paths share this delegate, so the retry button repeats the whole
					// request with the same callback.
					AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate () {
						EnergyIncrease ();
					};
					
					Action action = delegate () {
						APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
					};
					
					// The helper receives the dialog as a deferred action; the dialog is shown
					// directly only when the helper returns false.
					bool alerted = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, action);
					if (!alerted) {
						APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
					}
				}
			}
		);
	}
	
	/// <summary>
	/// MemberwiseClone is shallow: reference fields such as energy, stages and the notification
	/// object stay shared with the original.
	/// </summary>
	public object Clone () {
		var memberwiseClone = (Player)MemberwiseClone ();
		return memberwiseClone;
	}
	
	public void UpdatePlayer(GuardianSlotUnlockData guardianSlotData) {
		playerCoin = guardianSlotData.coin;
		playerDiamond = guardianSlotData.diamond;
		guardians.UpdatePlayerGuardianSlots(guardianSlotData.guardianSlotUnlock);
	}
	
	public void UpdatePlayer(MaxWalletPurchaseData maxWalletPurchaseData) {
		playerCoin = maxWalletPurchaseData.playerCoin;
		playerDiamond = maxWalletPurchaseData.playerDiamond;
	}
	
	public void UpdatePlayer(InboxGiftReceiveData inboxGiftReceiveData) {
		UpdateMemberDataFromMemberReward(inboxGiftReceiveData.memberReward);
	}
	
	public void SetPlayerEquipped(PlayerEquipped equipped) {
		weapon = equipped.weapon;
		shield = equipped.shield;
		helm = equipped.helm;
		suite = equipped.suite;
	}
	
	public void UpdatePlayer(InventoryEquipData inventoryEquipData) {
		weapon = inventories.GetEquipmentByID(inventoryEquipData.weaponID);
		shield = inventories.GetEquipmentByID(inventoryEquipData.shieldID);
		helm = inventories.GetEquipmentByID(inventoryEquipData.helmID);
		suite = inventories.GetEquipmentByID(inventoryEquipData.suitID);
	}
	
	/// <summary>
	/// The server's inventory replaces the local one outright, without the new-item comparison used
	/// by SetPlayerInventoryAndUpdateNoti.
	/// </summary>
	public void UpdatePlayer(InventoryResultData inventoryFusionData) {
		playerCoin = inventoryFusionData.playerCoin;
		inventories = inventoryFusionData.playerInventories;
	}
	
	public void UpdatePlayer(TrainingIncreaseData trainingIncreaseData) {
		trainings.UpdatePlayerTraining(trainingIncreaseData.PlayerTraining);
		UpdatePlayerNotificationTraining();
	}

	public void UpdatePlayerNotificationTraining()
	{
		// A new notification object replaces the old one on every call. The TrainingIncreaseData
		// overload calls this after its training update.
		playerNotification.playerNewTraining = new PlayerNotificationTrainning(Main.TrainningManager.GetTrainingComplete());
	}
	
	public void UpdatePlayer(TrainingQuickFinishData trainingQuickFinishData) {
		playerDiamond = trainingQuickFinishData.playerDiamond;
		trainings.UpdatePlayerTraining(trainingQuickFinishData.PlayerTraining);
	}
	
	public void UpdatePlayer(TrainingSubmitData trainingSubmitData) {
		playerCoin = trainingSubmitData.playerCoin;
		trainings.UpdatePlayerTraining(trainingSubmitData.PlayerTraining);
	}
	
	public void UpdatePlayer(SkillUpgradeData skillSubmitData) {
		playerCoin = skillSubmitData.playerCoin;
		playerSkillModel.UpdatePlayerSkill(skillSubmitData.playerSkill);
	}

	public void UpdatePlayer(GachaPurchaseData purchaseData) {
		playerCoin = (ObscuredInt)purchaseData.coin;
		playerDiamond = (ObscuredInt)purchaseData.diamond;
		SetPlayerInventoryAndUpdateNoti(purchaseData.inventories);
		SetPlayerGuardiansAndUpdateNoti(purchaseData.guardians);
	}
	
	public void UpdatePlayer(ShopPurchaseData purchaseData) {
		playerCoin = (ObscuredInt)purchaseData.coin;
		playerDiamond = (ObscuredInt)purchaseData.diamond;
		
		// SoulStone purchases refresh only guardians; every other item type refreshes only the
		// inventory.
		if(purchaseData.type == ShopItemType.SoulStone) {
			SetPlayerGuardiansAndUpdateNoti(purchaseData.guardians);
		} else {
			SetPlayerInventoryAndUpdateNoti(purchaseData.inventory);
		}
	}
	
	public void UpdatePlayer(ShopDataResult result) {
		playerDiamond = (ObscuredInt)result.playerDiamond;
	}
	
	public void UpdatePlayer(StageStartData stageStartData) {
		energy = stageStartData.playerEnergy;
		
		// The notification threshold is 30% of max energy, rounded down. With a maximum of 50 it
		// is 15, so energy 14 pushes a notification and 15 does not.
		if(energy.value < Mathf.FloorToInt(baseLevelStatus.maxEnergy * 0.3f)) {
			Main.LocalnotificationManager.PushNotification(LocalnotificationManager.NotificationType.Energy);
		}
		
		
		timeStamp = stageStartData.timeStamp;
		CheckEnergy ();
	}
	
	public void UpdatePlayer(MemberStageDailyData memberStageDailyData) {
		timeStamp = memberStageDailyData.timeStamp;
		// Each server entry is matched by stageDailyID against the stage container's daily list.
		// The result replaces the whole daily list in the server's order.
		List<PlayerStageDaily> playerStageDailyList = memberStageDailyData.memberStageDailyList.Select (
			(MemberStageDaily memberStageDaily) => {
				StageDaily stageDaily = Singleton<StageModelContainer>.Instance.stageDailyList.Find (
					(StageDaily daily) => {
						return daily.stageDailyID == memberStageDaily.stageDailyID;
					}
				);
				
				return new PlayerStageDaily(stageDaily, memberStageDaily.isPlayed);
			}
		).ToList ();
		stages.playerStageDailyList = playerStageDailyList;
	}
	
	public void UpdatePlayer(StageSpecialRefreshData stageSpecialRefreshData) {
		playerCoin = stageSpecialRefreshData.coin;
		playerDiamond = stageSpecialRefreshData.diamond;
	}
	
	public void UpdatePlayer(StageReviveData stageStartData) {
		playerDiamond = stageStartData.playerDiamond;
	}
	
	public void UpdatePlayer(StageTreasureGetData treasureGet) {
		playerDiamond = treasureGet.playerDiamond;
	}
	
	public void UpdatePlayer (BaseStageSubmitData baseStageSubmitData) {
		
		// Must run before level is overwritten, because it compares the old level against the new
		// one.
		CheckCancelLocalNoti((int)level, baseStageSubmitData.level);
		
		level = (ObscuredInt)baseStageSubmitData.level;
		exp = (ObscuredInt)baseStageSubmitData.exp;
		playerCoin = (ObscuredInt)baseStageSubmitData.coin;
		playerDiamond = (ObscuredInt)baseStageSubmitData.diamond;
		energy.value = (ObscuredInt)baseStageSubmitData.energy;
		
		SetPlayerGuardiansAndUpdateNoti(baseStageSubmitData.guardians);
		SetPlayerInventoryAndUpdateNoti(baseStageSubmitData.playerInventories);
	}
	
	public void UpdatePlayer (StageGeneralSubmitData stageGeneralSubmitData) {
		// The shared base update runs first; only general stages also replace the stage progress,
		// while special stages leave it as it was.
		UpdatePlayer((BaseStageSubmitData)stageGeneralSubmitData);
		stages = stageGeneralSubmitData.playerStages;
	}
	
	public void UpdatePlayer (StageSpecialSubmitData stageSpecialSubmitData) {
		UpdatePlayer((BaseStageSubmitData)stageSpecialSubmitData);
	}
	
	public void UpdatePlayer(SecretShopUnlockData unlockData) {
		playerDiamond = (ObscuredInt)(unlockData.diamond);
	}
	
	public void UpdatePlayer(AchievementClaimData claimData) {
		SetPlayerAchievementAndUpdateNoti(claimData.playerAchievements);
		MemberReward memberReward = claimData.memberReward;
		UpdateMemberDataFromMemberReward (memberReward);
	}
	
	public void UpdatePlayer(DailyQuestClaimData claimData) {
		SetPlayerDailyQuestAndUpdateNoti(claimData.playerDailyQuests);
		MemberReward memberReward = claimData.memberReward;
		UpdateMemberDataFromMemberReward (memberReward);
	}
	
	public void UpdatePlayer (StageSpecialData stageSpecialData) {
		stages.stageSpecialDiamondMineList = stageSpecialData.stageSpecialDiamondMineList;
		stages.stageSpecialBarbelTowerList = stageSpecialData.stageSpecialBarbelTowerList;
		timeStamp = stageSpecialData.timeStamp;
	}
	
	public void UpdatePlayer (StageBossData stageBossData) {
		stages.stageSpecialBossList = stageBossData.stageSpecialBossList;
		timeStamp = stageBossData.timeStamp;
	}
	
	public void UpdatePlayer (InAppPurchaseResult iapResult) {
		playerCoin = (ObscuredInt)iapResult.coins;
		playerDiamond = (ObscuredInt)iapResult.diamonds;
		energy.value = (ObscuredInt)iapResult.energies;
	}
	
	public void UpdatePlayer (MemberQuestBean quest) {
		SetPlayerDailyQuestAndUpdateNoti(quest.dailyQuest);
		SetPlayerAchievementAndUpdateNoti(quest.achievement);
	}
	
	public void UpdatePlayer (HomeData homeData) {
		dailyLogin.dailyLoginTimeStamp = homeData.dailyLoginTimeStamp;
		dailyLogin.dayCount = homeData.dailyLoginCount;
		playerCoin = (ObscuredInt)homeData.coin;
		playerDiamond = (ObscuredInt)homeData.diamond;
		
		SetPlayerInventoryAndUpdateNoti(homeData.inventory);
		SetPlayerGuardiansAndUpdateNoti(homeData.guardian);
	}

	/// <summary>
	/// Touches only the daily-login fields, leaving wallet and collections alone, unlike the
	/// HomeData UpdatePlayer overload.
	/// </summary>
	public void UpdatePlayerTimeStamp (HomeData homeData) {
		dailyLogin.dailyLoginTimeStamp = homeData.dailyLoginTimeStamp;
		dailyLogin.dayCount = homeData.dailyLoginCount;
	}
		
	public void UpdateHomeNotification(HomeData homeData)
	{
		playerNotification.questCount = homeData.questNotifyCount;
		playerNotification.inboxCount = homeData.inboxNotifyCount;
		playerNotification.socialCount = homeData.socialNotifyCount;
	}
	
	public void UpdatePlayer(FriendCodeRedeemData friendCodeRedeemData) {
		isFriendCodeRedeemed = friendCodeRedeemData.isFriendCodeRedeemed;
	}
	
	/// <summary>
	/// Reward values are absolute totals that overwrite the wallet and energy, not amounts added to
	/// them.
	/// </summary>
	private void UpdateMemberDataFromMemberReward(MemberReward memberReward) {
		playerCoin = (ObscuredInt)memberReward.coin;
		playerDiamond = (ObscuredInt)memberReward.diamond;
		energy.value = (ObscuredInt)(memberReward.energy);
		
		SetPlayerInventoryAndUpdateNoti(memberReward.playerInventory);
		SetPlayerGuardiansAndUpdateNoti(memberReward.playerGuardians);
	}
	
	private void SetPlayerDailyQuestAndUpdateNoti(PlayerDailyQuests serverDailyQuest) {
		// Claimability is read from the incoming quests, and the quest badge is refreshed before
		// the local object is replaced.
		playerNotification.playerNewDailyQuest = serverDailyQuest.CheckDailyQuestCanClaim();
		playerNotification.UpdateQuest();
		dailyQuests = serverDailyQuest;
	}
	
	private void SetPlayerAchievementAndUpdateNoti(PlayerAchievements serverAchievements) {
		// Only the newAchievement value is copied into the existing notification object, whereas
		// the daily-quest helper replaces its whole notification entry.
		playerNotification.playerNewAchievement.newAchievement = serverAchievements.CheckAchievementCanClaim().newAchievement;
		playerNotification.UpdateQuest();
		achievements = serverAchievements;
	}
	
	private void SetPlayerGuardiansAndUpdateNoti(List<Guardians> serverGuardians) {
		// The comparison needs the previous guardian list, so it must run before
		// SetPlayerGuardiansList; reversing the order would compare the new data with itself. The
		// result is also copied into SaveManager.
		playerNotification.playerNewGuardian = guardians.Compare(serverGuardians);
		Singleton<SaveManager>.Instance.playerNewGuardian = playerNotification.playerNewGuardian;
		guardians.SetPlayerGuardiansList(serverGuardians);
	}
	
	private void SetPlayerInventoryAndUpdateNoti(PlayerInventories serverInventory) {
		// As with guardians, the old inventory is compared with the server's before the reference
		// is replaced.
		playerNotification.playerNewItem = inventories.Comapare(serverInventory);
		Singleton<SaveManager>.Instance.playerNewItem = playerNotification.playerNewItem;
		inventories = serverInventory;
	}
	
	
	public void SetPlayerNotificationSkill(PlayerNotificationNewSkill noti) {
		playerNotification.playerNewSkill = noti;
		Singleton<SaveManager>.Instance.playerNewSkill = playerNotification.playerNewSkill;
	}

	/// <summary>
	/// Only sends a Level_Up analytics event, labelled "LV. 5" when going from level 4 to 5. An
	/// equal or lower new level sends nothing.
	/// </summary>
	public void CheckCancelLocalNoti(int oldLevel, int newLevel)
	{
		if(newLevel > oldLevel)
		{
			Main.AnalyticManager.Send(AnalyticCategory.User, AnalyticAction.Level_Up, "LV. " + newLevel);
		}
	}
}
