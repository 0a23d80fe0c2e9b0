/*
 * Builds, for each garbage, equipment and soul stone refId, the list of stages where that item can
 * be won, then answers lookups from those lists. SetItemLocationToInventoryModelContainer must run
 * after InventoryModelContainer, GuardianModelContainer and StageModelContainer are filled, since
 * it seeds keys from their item and guardian lists and walks every region's stages. Each call
 * rebuilds the three dictionaries from scratch. Lookups index the dictionaries directly, so an
 * unknown refId throws, and so does a call made before the build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocationModelContainer : Singleton<LocationModelContainer> {
	public Dictionary<int, List<StageGeneral>> garbageLocationDict { get; set; }
	public Dictionary<int, List<StageGeneral>> equipmentLocationDict { get; set; }
	public Dictionary<int, List<StageGeneral>> soulStoneLocationDict { get; set; }
	
	public void SetItemLocationToInventoryModelContainer() {
		garbageLocationDict = GetGarbageLocationDict();
		equipmentLocationDict = GetEquipmentLocationDict();
		soulStoneLocationDict = GetSoulStoneLocationDict();
		
		// Stage drops add the stage unchecked, so a stage listing the same item twice appears
		// twice, while enemy bonus treasures add it only when absent; a drop or treasure whose
		// refId was not seeded throws KeyNotFoundException.
		Singleton<StageModelContainer>.Instance.regionList.ForEach(region => {
			region.stageGeneralList.ForEach(stage => {
				stage.stageRewardDropList.ForEach(stageRewardDrop => {
					Reward reward = stageRewardDrop.reward;

					switch (reward.type) {
						case RewardType.Garbage:
							RewardGarbage garbage = reward as RewardGarbage;
							garbageLocationDict[garbage.refID].Add(stage);
							break;
							
						case RewardType.Equipment:
							RewardEquipment equipment = reward as RewardEquipment;
							equipmentLocationDict[equipment.refID].Add(stage);
							break;

						case RewardType.SoulStone:
							RewardSoulStone soulStone = reward as RewardSoulStone;
							soulStoneLocationDict[soulStone.refID].Add(stage);
							break;
						
						default:
							break;
					}
				});

				stage.enemyList.ForEach(e => {
					if (e.bonusTreasureList.IsNotNull()) {
						e.bonusTreasureList.ForEach(treasure => {
							switch (treasure.type) {
								case BonusTreasureType.Garbage:
									BonusGarbage bonusGarbage = treasure as BonusGarbage;
									List<StageGeneral> garbageStageList = garbageLocationDict[bonusGarbage.refID];
									if (!garbageStageList.Contains(stage)) {
										garbageLocationDict[bonusGarbage.refID].Add(stage);
									}
									break;
									
								case BonusTreasureType.Equipment:
									BonusEquipment bonusEquipment = treasure as BonusEquipment;
									List<StageGeneral> equipmentStageList = equipmentLocationDict[bonusEquipment.refID];
									if (!equipmentStageList.Contains(stage)) {
										equipmentLocationDict[bonusEquipment.refID].Add(stage);
									}
									break;
								
								case BonusTreasureType.SoulStone:
									BonusSoulStone bonusSoulStone = treasure as BonusSoulStone;
									List<StageGeneral> soulStoneStageList = soulStoneLocationDict[bonusSoulStone.refID];
									if (!soulStoneStageList.Contains(stage)) {
										soulStoneLocationDict[bonusSoulStone.refID].Add(stage);
									}
									break;
								
								default:
									break;
							}
						});
					}
				});
			});
		});
	}

	/// <summary>
	/// Walks only Beach stages and calls GetSoulStoneInformation on a new SoulStone for each soul
	/// stone drop; the result of that call is discarded.
	/// </summary>
	public void FindItem() {
		Singleton<StageModelContainer>.Instance.regionList.ForEach(r => {
			r.stageGeneralList.ForEach(s => {
				if (s.regionName == RegionName.Beach) {
					s.stageRewardDropList.ForEach(x => {
						if (x.reward.type == RewardType.SoulStone) {
							RewardSoulStone soul = (RewardSoulStone)x.reward;
							new SoulStone {
								refId = soul.refID
							}.GetSoulStoneInformation();
						}
					});
				}
			});
		});
	}

	/// <summary>
	/// Returns the stored list itself, so a caller that modifies it changes the cache; types other
	/// than the three mapped ones get a new empty list.
	/// </summary>
	public List<StageGeneral> GetItemLocation(ItemInventory item) {
		List<StageGeneral> stageList;

		switch (item.inventoryType) {
			case InventoryType.Equipment:
				stageList = GetEquipmentLocation(item.refId);
				break;
			
			case InventoryType.Garbage:
				stageList = GetGarbageLocation(item.refId);
				break;
			
			case InventoryType.SoulStone:
				stageList = GetSoulStoneLocation(item.refId);
				break;
			
			default:
				stageList = new List<StageGeneral>();
				break;
		}
		return stageList;
	}

	private List<StageGeneral> GetGarbageLocation(int garbageID) {
		return garbageLocationDict[garbageID];
	}

	private List<StageGeneral> GetEquipmentLocation(int equipmentID) {
		return equipmentLocationDict[equipmentID];
	}

	private List<StageGeneral> GetSoulStoneLocation(int soulStoneID) {
		return soulStoneLocationDict[soulStoneID];
	}

	/// <summary>
	/// Seeds one empty stage list per garbage refId; duplicate refIds make ToDictionary throw.
	/// </summary>
	private static Dictionary<int, List<StageGeneral>> GetGarbageLocationDict() {
		Dictionary<int, List<StageGeneral>> garbageLocationDict = Singleton<InventoryModelContainer>.Instance.garbageList
			.ToDictionary(garbage => garbage.refId, garbage => new List<StageGeneral>());

		return garbageLocationDict;
	}
	
	private static Dictionary<int, List<StageGeneral>> GetEquipmentLocationDict() {
		Dictionary<int, List<StageGeneral>> equipmentLocationDict = Singleton<InventoryModelContainer>.Instance.equipmentList
			.ToDictionary(equipment => equipment.refId, equipment => new List<StageGeneral>());

		return equipmentLocationDict;
	}

	/// <summary>
	/// Soul stone keys come from guardian refIDs cast to int, so a soul stone reward's refID must
	/// match some guardian's refID.
	/// </summary>
	private static Dictionary<int, List<StageGeneral>> GetSoulStoneLocationDict() {
		Dictionary<int, List<StageGeneral>> soulStoneLocationDict = Singleton<GuardianModelContainer>.Instance.guardiansList
			.ToDictionary(guardian => (int)guardian.refID, guardian => new List<StageGeneral>());
		
		return soulStoneLocationDict;
	}
}
