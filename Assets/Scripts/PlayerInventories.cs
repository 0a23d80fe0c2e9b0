/*
 * Keeps the player's inventory split into garbage items and equipment, each as a list plus an
 * id-keyed dictionary. Every change goes through the list and then calls the matching Set method,
 * which rebuilds that dictionary from the whole list. The lists therefore stay the source of
 * truth, and a duplicate id makes the rebuild throw. New ids come either from NextFreeItemID,
 * which scans for an unused number, or from GenerateItemID, which uses a counter saved in player
 * prefs. Comapare checks a server copy against this one and reports which kinds of item are new.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerInventories
{
	const string INVENTORY_RUNNER_ID_KEY = "inventoryRunnerID";

	public List<EquipmentInventory> playerEquipmentList { get; private set; }
	public Dictionary<int,EquipmentInventory> playerEquipmentDict { get; private set; }
    public List<GarbageInventory> playerGarbageList { get; private set; }
    public Dictionary<int,GarbageInventory> playerGarbageDict { get; private set; }

	/// <summary>
	/// The counter is stored through PlayerPrefsUtil, so it persists between sessions. It starts at
	/// 1000 when nothing is stored.
	/// </summary>
	int runnerID
    {
		get {
			return PlayerPrefsUtil.GetInt (INVENTORY_RUNNER_ID_KEY, 1000);
		}
		set {			
			PlayerPrefsUtil.SetInt (INVENTORY_RUNNER_ID_KEY, value);
		}
	}
    
    public void SetPlayerAllInventoryList(List<ItemInventory> itemList)
    {
        List<GarbageInventory> garbageList = new List<GarbageInventory>();
		List<EquipmentInventory> equipmentList = new List<EquipmentInventory> ();
        Dictionary<int, GarbageInventory> garbageDict = new Dictionary<int, GarbageInventory>();
		Dictionary<int, EquipmentInventory> equipmentDict = new Dictionary<int, EquipmentInventory> ();

        // Items of any other inventory type are dropped. Each item is cast to its subclass to
        // match its inventoryType tag.
        itemList.ForEach(inventory =>
        {
			if (inventory.inventoryType == InventoryType.Garbage) {
				GarbageInventory item = inventory as GarbageInventory;
				garbageList.Add (item);
				garbageDict.Add (item.id, item);
			} else if (inventory.inventoryType == InventoryType.Equipment) {
				EquipmentInventory item = inventory as EquipmentInventory;
				equipmentList.Add (item);
				equipmentDict.Add (item.id, item);
			}			
        });

        // The fields are assigned only after the loop finishes, so a duplicate id throwing above
        // leaves the previous inventory in place.
        playerGarbageList = garbageList;
		playerEquipmentList = equipmentList;
        playerGarbageDict = garbageDict;
		playerEquipmentDict = equipmentDict;
    }

	public List<EquipmentInventory> GetEquipmentByType(EquipmentType type){
		return playerEquipmentList.FindAll (x => x.equipmentType == type);
	}

    public void SetPlayerGarbageList(List<GarbageInventory> garbageList)
    {
        playerGarbageList = garbageList;
        playerGarbageDict = new Dictionary<int, GarbageInventory>();
        playerGarbageList.ForEach(playerGarbage =>
        {
            playerGarbageDict.Add(playerGarbage.id, playerGarbage);
        });
    }

    public void SetPlayerEquipmentList(List<EquipmentInventory> equipmentList)
    {
		playerEquipmentList = equipmentList;
		playerEquipmentDict = new Dictionary<int, EquipmentInventory>();
		playerEquipmentList.ForEach(playerEquipment =>
		{
			playerEquipmentDict.Add(playerEquipment.id, playerEquipment);
		});
	}

	public void AddItemToList(ItemInventory item)
    {
        if(item.inventoryType == InventoryType.Garbage)
        {
            playerGarbageList.Add((GarbageInventory)item);
            // The dictionary is rebuilt from the whole list after each single add. An item whose
            // id is already held makes the rebuild throw.
            SetPlayerGarbageList(playerGarbageList);
        }
        else if(item.inventoryType == InventoryType.Equipment)
        {
			playerEquipmentList.Add((EquipmentInventory)item);
			SetPlayerEquipmentList(playerEquipmentList);
		}
	}

    public GarbageInventory GetGarbageByID(int id)
    {
        // Throws KeyNotFoundException for an unknown id. The refID lookups below return null
        // instead.
        return playerGarbageDict[id];
    }

    public GarbageInventory GetGarbageByRefID(int refId)
    {
        return playerGarbageList.Find(x => x.refId == refId);
    }

	public EquipmentInventory GetEquipmentByID(int id)
    {
		return playerEquipmentDict[id];
	}


	public List<EquipmentInventory> GetMyEquipmentByCategory(ItemInventory.Catagory catagory){
		return playerEquipmentList.FindAll (x => x.catagory == catagory);
	}

    public void RemoveItem(ItemInventory item)
    {
        // The branch is chosen by runtime type here, while adding goes by the inventoryType tag.
        if(item is GarbageInventory)
        {
            playerGarbageList.Remove((GarbageInventory)item);
            SetPlayerGarbageList(playerGarbageList);
        }
		else if (item is EquipmentInventory) {
			playerEquipmentList.Remove((EquipmentInventory)item);
			SetPlayerEquipmentList(playerEquipmentList);
		}
    }
		
	public void RemoveMyEquipmentByRefID(int refID){
		// Only the first item with this refId is removed.
		EquipmentInventory item = playerEquipmentList.Find (x => x.refId == refID);				

		playerEquipmentList.Remove (item);

		SetPlayerEquipmentList (playerEquipmentList);
	}

	int NextFreeItemID(){
		// The search starts at the combined item count plus 100 and steps up past any id already
		// used. For example, 3 garbage and 2 equipment give 105, or 106 if 105 is taken.
		int id = playerGarbageList.Count + playerEquipmentList.Count + 100;
		while (playerGarbageList.Exists(x => x.id == id) || playerEquipmentList.Exists(x => x.id == id)) {
			id++;
		}
		return id;
	}

	int GenerateItemID(){
		// Returns the current counter value and saves the next one. For example, 1000 is returned
		// and 1001 is stored.
		int id = runnerID;
		runnerID++;
        Debug.Log("ID :: "+ id);
		return id;
	}

	public int CheckPlayerEquipmentSet(){
        var pathChecker = new List<string>();
        // Collects each distinct path among all equipment.
        foreach (var item in playerEquipmentDict.Values)
        {
            if(!pathChecker.Contains(item.path))
            {
                pathChecker.Add(item.path);
            }
        }

        int set = 0;
        foreach (var path in pathChecker)
        {
            // A path counts as a set only when exactly 4 differently named pieces share it. For
            // example, two copies of one piece still count once, so 3 names plus a duplicate is
            // not a set.
            if (CheckEquipmentPiece(path) == 4)
            {
                set++;
            }
        }        

        return set;
	}
    
    public List<EquipmentInventory> GetEquipmentSet(string path)
    {
        var nameChecker = new List<string>();
        var found = playerEquipmentList.FindAll(x => x.path == path);
        var setFound = new List<EquipmentInventory>();
        foreach (var item in found)
        {
            // Keeps the first item for each name, so duplicates of a piece appear once.
            if(!nameChecker.Contains(item.name))
            {
                nameChecker.Add(item.name);
                setFound.Add(item);
            }
        }
        return setFound;
    }

	int CheckEquipmentPiece(string path){
        var set = GetEquipmentSet(path);

        return set.Count;
    }

	public List<EquipmentInventory> GetPlayerEquimentListByType(EquipmentType equipType){
		var equipmentList = playerEquipmentList.FindAll (x => x.equipmentType == equipType);
		return equipmentList;
	}

	public void AddItemListToList(List<ItemInventory> items){        
		items.ForEach (item => {
            // Each id is taken after the previous item was added, so items in one batch get
            // distinct ids.
            item.id = NextFreeItemID();
            if (item.inventoryType == InventoryType.Garbage)
            {
                playerGarbageList.Add((GarbageInventory)item);
            }
            else if (item.inventoryType == InventoryType.Equipment)
            {
                playerEquipmentList.Add((EquipmentInventory)item);
            }
        });
        // Both dictionaries are rebuilt once, after the whole batch is added.
        SetPlayerGarbageList(playerGarbageList);
        SetPlayerEquipmentList(playerEquipmentList);

	}

    public PlayerNotificationNewItem Comapare(PlayerInventories serverInventory)
    {
        PlayerNotificationNewItem newItem = new PlayerNotificationNewItem();

        var serverEquipments = serverInventory.playerEquipmentList;
        serverEquipments.ForEach(serverItem =>
        {
            // Items are matched by id alone. Any server item whose id is missing locally counts as
            // new.
            var playerItem = playerEquipmentList.Find(item => item.id == serverItem.id);
            if(playerItem.IsNull())
            {
                // Only these four equipment types set a flag. Any other type is ignored.
                switch (serverItem.equipmentType)
                {
                    case EquipmentType.Weapon:
                        newItem.newWeapon = true;
                        break;

                    case EquipmentType.Shield:
                        newItem.newShield = true;
                        break;

                    case EquipmentType.Suite:
                        newItem.newSuit = true;
                        break;

                    case EquipmentType.Helm:
                        newItem.newHelm = true;
                        break;
                }
            }
        });

        var serverGarbages = serverInventory.playerGarbageList;
        serverGarbages.ForEach(serverItem =>
        {
            // Any server garbage item with an unknown id sets a single shared flag, whatever its
            // kind.
            var playerItem = playerGarbageList.Find(item => item.id == serverItem.id);
            if (playerItem.IsNull())
            {
                newItem.newGarbage = true;
            }
        });

        return newItem;
    }
}
