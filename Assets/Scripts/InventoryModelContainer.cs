/*
 * Caches item definitions split into garbage and equipment, each held as a list plus a dictionary
 * keyed by refId, and hands out items built from them. SetInventoryData, SetGarbageData or
 * SetEquipmentData must run before any getter, since the getters read the lists and dictionaries
 * directly. Lookups by refId or index return Clone() of the entry, while the random, path and set
 * helpers return the stored instances. Reward and bonus entries become inventory items here:
 * garbage and equipment come from the cache, and soul stones are built new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryModelContainer : Singleton<InventoryModelContainer> {
	public List<GarbageInventory> garbageList { get; private set; }
	public Dictionary<int, GarbageInventory> garbageDict { get; private set; }
	
	public List<EquipmentInventory> equipmentList { get; private set; }
	public Dictionary<int, EquipmentInventory> equipmentDict { get; private set; }

	public void Clear() {
		this.SetInventoryData(new List<ItemInventory>());
	}
	
	/// <summary>
	/// Splits one mixed list by inventoryType and casts each part to its subtype; ToDictionary
	/// throws ArgumentException if two items of one kind share a refId, and items of any other
	/// inventoryType are left out of both caches.
	/// </summary>
	public void SetInventoryData(List<ItemInventory> inventoryData) {
		garbageList = inventoryData.FindAll(inventory => inventory.inventoryType == InventoryType.Garbage).Select(inventory => (GarbageInventory)inventory).ToList();
		garbageDict = garbageList.ToDictionary(garbage => garbage.refId, garbage => garbage);

		equipmentList = inventoryData.FindAll(inventory => inventory.inventoryType == InventoryType.Equipment).Select(inventory => (EquipmentInventory)inventory).ToList();
		equipmentDict = equipmentList.ToDictionary(equipment => equipment.refId, equipment => equipment);
	}

	public void SetGarbageData(List<GarbageInventory> garbageList) {
		this.garbageList = garbageList;
		garbageDict = garbageList.ToDictionary(garbage => garbage.refId, garbage => garbage);
	}

	public void SetEquipmentData(List<EquipmentInventory> equipmentList) {
		this.equipmentList = equipmentList;
		equipmentDict = equipmentList.ToDictionary(equipment => equipment.refId, equipment => equipment);
	}

	/// <summary>
	/// Indexes equipmentList directly, so an index outside 0..Count-1 throws
	/// ArgumentOutOfRangeException; the result is Clone() of the entry rather than the entry
	/// itself.
	/// </summary>
	public EquipmentInventory GetEquipmentByIndex(int index) {
		return (EquipmentInventory) this.equipmentList[index].Clone();
	}
	
	public GarbageInventory GetGarbageByRefID(int refID) {
		if (garbageDict.ContainsKey(refID)) return (GarbageInventory) garbageDict[refID].Clone(); 
		throw new KeyNotFoundException("InventoryModelContainer.GetGarbageByRefID Not found key \"" + refID + "\" in garbageDict.");
	}

	public EquipmentInventory GetEquipmentByRefID(int refID) {
		if (equipmentDict.ContainsKey(refID)) return (EquipmentInventory) equipmentDict[refID].Clone();
		throw new KeyNotFoundException("InventoryModelContainer.GetEquipmentByRefID Not found key \"" + refID + "\" in equipmentDict.");
	}
	
	public ItemInventory GetItemByReward(Reward reward) {
		switch (reward.type) {
			case RewardType.Garbage: {
				RewardGarbage rewardGarbage = (RewardGarbage) reward;
				return GetGarbageByRefID(rewardGarbage.refID);
			}
			
			case RewardType.Equipment: {
				RewardEquipment rewardEquipment = (RewardEquipment) reward;
				// The reward's level is written onto the returned item, which came from Clone().
				EquipmentInventory equipmentInventory = GetEquipmentByRefID(rewardEquipment.refID);
				equipmentInventory.level = rewardEquipment.level;
				return equipmentInventory;
			}

			case RewardType.SoulStone: {
				RewardSoulStone rewardSoulStone = (RewardSoulStone) reward;
				Debug.Log("rewardSoulStone :: " + rewardSoulStone.soulStone);
				return new SoulStone {
					soul = rewardSoulStone.soulStone,
					refId = rewardSoulStone.refID
				};
			}

			default:
				throw new ArgumentOutOfRangeException("InventoryModelContainer.GetItemByReward Mismatch RewardType at type" + reward.type + ".");
		}
	}

	public ItemInventory GetItemByBonusTeasure(Bonus bonus) {
		switch (bonus.type) {
			case BonusTreasureType.Garbage: {
				BonusGarbage rewardGarbage = (BonusGarbage) bonus;
				return GetGarbageByRefID(rewardGarbage.refID);
			}
			
			case BonusTreasureType.Equipment: {
				BonusEquipment rewardEquipment = (BonusEquipment) bonus;
				EquipmentInventory equipmentInventory = GetEquipmentByRefID(rewardEquipment.refID);
				equipmentInventory.level = rewardEquipment.level;
				return equipmentInventory;
			}
			
			case BonusTreasureType.SoulStone: {
				BonusSoulStone bonusSoulStone = (BonusSoulStone) bonus;
				return new SoulStone {
					soul = bonusSoulStone.soulStone,
					refId = bonusSoulStone.refID
				};
			}
			
			default:
				throw new ArgumentOutOfRangeException("InventoryModelContainer.GetItemByReward Mismatch RewardType at type" + bonus.type + ".");
		}
	}

	/// <summary>
	/// Picks uniformly among equipment of the given type, since Range with int bounds excludes the
	/// upper one. It returns the stored instance, so setting level to 1 changes the entry held in
	/// equipmentList. With no match, Range(0, 0) gives 0 and the index throws.
	/// </summary>
	public EquipmentInventory GetRandomEquipmentByType(EquipmentType type) {
		List<EquipmentInventory> equipmentListByType = equipmentList.FindAll(x => x.equipmentType == type);
		int getIndex = UnityEngine.Random.Range(0, equipmentListByType.Count);
		EquipmentInventory equipment = equipmentListByType[getIndex];
		equipment.level = 1;
		return equipment;
	}

	public EquipmentInventory GetEquipmentByPath(string path, EquipmentType type) {
		return equipmentList.Find(x => x.equipmentType == type && x.path == path);
	}

	/// <summary>
	/// Matches items whose path equals setName and sets each stored instance's level to its
	/// equipListLevel.Count, which also changes the cached entries.
	/// </summary>
	public List<EquipmentInventory> GetEquipmentSet(string setName) {
		List<EquipmentInventory> equipments = equipmentList.FindAll(x => x.path == setName);
		equipments.ForEach(x => {
			x.level = x.equipListLevel.Count;
		});
		return equipments;
	}

	/// <summary>
	/// Collects each distinct path that at least four items share and picks one at random, or
	/// returns null when none qualify; for example, paths held by 5 and 3 items leave only the
	/// first to choose.
	/// </summary>
	public string GetEquipmentSetName() {
		List<string> keyNames = new List<string>();
		foreach (var equipment in equipmentList) {
			if (!keyNames.Contains(equipment.path) && CheckEquipmentSet(equipment.path)) {
				keyNames.Add(equipment.path);
			}
		}

		if (keyNames.Count == 0) return null;
		int getIndex = UnityEngine.Random.Range(0, keyNames.Count);
		string pathMostUse = keyNames [getIndex];
		return pathMostUse;
	}

	private bool CheckEquipmentSet(string path) {
		int count = equipmentList.FindAll(x => x.path == path).Count;
		return count >= 4;
	}
}
