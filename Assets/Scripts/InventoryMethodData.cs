/*
 * Loads the player's inventory from the "inventory.data" endpoint and parses it. GetData stores
 * the callback and starts the request coroutine; the base class then calls OnRequestDataSuccess or
 * OnRequestDataFailed, and both hand the result to that stored callback. On success the result
 * must contain non-empty "equipment" and "item" arrays, which the static parsers turn into
 * EquipmentInventory and GarbageInventory entries in one list. Any exception during validation or
 * parsing reaches the callback as code 500 with the exception message and a null list.
 */
using System;
using System.Collections.Generic;

public class InventoryMethodData : DataAPI_Method
{
    public class Code : API_Code
    {
        public const int EMPTY_LIST = 400;
    }

    public delegate void DataCallback(int code, string message, List<ItemInventory> inventoryData = null);

    public override string methodName
    {
        get { return "inventory.data"; }
    }

    protected override string fileName
    {
        get { return "Inventory"; }
    }

    public DataCallback callback { get; set; }

    /// <summary>
    /// The callback must be stored before the coroutine starts because the success and failure
    /// handlers read it from this instance; a second GetData on the same instance would replace it.
    /// </summary>
    public void GetData(DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm serverRequestForm = new WWWRequestForm();
        this.AddDefaultToServerRequestForm(serverRequestForm);

        WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
        this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
    }

    /// <summary>
    /// Only a success code leads to parsing; any other code is passed straight through with the
    /// list left at its null default.
    /// </summary>
    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        if (API_Helper.CodeIsSuccess(code))
        {
            List<ItemInventory> inventoryData = null;
            try
            {
                // Validation runs first, so a missing or empty "equipment" or "item" array ends
                // the parse here and is reported as code 500 with that exception's message.
                ValidateHasKey(result);

                inventoryData = GetInventoryList(result);
            }
            catch (Exception error)
            {
                code = 500;
                message = error.Message;
            }
            this.callback(code, message, inventoryData);
        }
        else
        {
            this.callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        this.callback(code, message);
    }

    /// <summary>
    /// Equipment entries come first, then items, so the combined list keeps that order: two
    /// equipment and three items fill indices 0-1 and 2-4.
    /// </summary>
    public static List<ItemInventory> GetInventoryList(JSONObject jsonResult)
    {
        try
        {
            List<ItemInventory> inventoryData = new List<ItemInventory>();
            inventoryData.AddRange(GetEquipmentList(jsonResult));
            inventoryData.AddRange(GetItemList(jsonResult));
            return inventoryData;
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    public static List<ItemInventory> GetEquipmentList(JSONObject jsonInventory)
    {
        try
        {
            List<ItemInventory> equipmentData = new List<ItemInventory>();
            jsonInventory["equipment"].GetJsonObjectList()
                .ForEach(equipmentJson =>
                {
                    EquipmentInventory equipment = GetEquipment(equipmentJson);
                    equipmentData.Add(equipment);
                });
            return equipmentData;
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    /// <summary>
    /// Reads one equipment entry; "type" and "element" are cast straight to their enums, and
    /// "levels" is parsed into the per-level stat list.
    /// </summary>
    public static EquipmentInventory GetEquipment(JSONObject equipmentJson)
    {
        try
        {
            EquipmentInventory equipment = new EquipmentInventory();
            equipment.refId = equipmentJson["id"].GetAsInteger();
            equipment.equipmentType = (EquipmentType)equipmentJson["type"].GetAsInteger();
            equipment.name = equipmentJson["name"].GetAsString(false);
            equipment.path = equipmentJson["path"].GetAsString(false);
            equipment.assetBundlePathID = equipmentJson["assetBundleIndex"].GetInteger();
            equipment.star = equipmentJson["star"].GetAsInteger();
            equipment.elementType = (ElementType)equipmentJson["element"].GetAsInteger();
            equipment.equipListLevel = GetEquipmentLevelList(equipmentJson["levels"]);
            // Only helms read "hairType"; all other equipment types leave style at its default
            // value.
            if(equipment.equipmentType == EquipmentType.Helm)
            {
                equipment.style = (EquipmentInventory.HairStyle)equipmentJson["hairType"].GetAsInteger();
            }

            return equipment;
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    /// <summary>
    /// Builds one EquipLevel per entry, in array order. Several JSON keys differ from the field
    /// names: "coin" fills coinRate, "heal" fills hpRate and "guar" fills guardianRate.
    /// </summary>
    public static List<EquipLevel> GetEquipmentLevelList(JSONObject equipmentLevelsJson)
    {
        try
        {
            List<EquipLevel> equipLevelList = new List<EquipLevel>();
            equipmentLevelsJson.GetJsonObjectList()
                .ForEach(equipLevelJson =>
                {
                    EquipLevel equipLevel = new EquipLevel();
                    equipLevel.level = equipLevelJson["level"].GetAsInteger();
                    equipLevel.hp = equipLevelJson["hp"].GetAsInteger();
                    equipLevel.atk = equipLevelJson["atk"].GetAsInteger();
                    equipLevel.mg = equipLevelJson["mg"].GetAsInteger();
                    equipLevel.cri = equipLevelJson["cri"].GetAsInteger();
                    equipLevel.coinRate = equipLevelJson["coin"].GetAsInteger();
                    equipLevel.hpRate = equipLevelJson["heal"].GetAsInteger();
                    equipLevel.guardianRate = equipLevelJson["guar"].GetAsInteger();
                    equipLevel.maxExp = equipLevelJson["maxExp"].GetAsInteger();
                    equipLevel.buy = equipLevelJson["buy"].GetAsInteger();
                    equipLevel.sale = equipLevelJson["sale"].GetAsInteger();
                    equipLevel.fusionPrice = equipLevelJson["fusionPrice"].GetAsInteger();
                    equipLevel.requireItem = equipLevelJson["requireItem"].GetAsInteger();
                    equipLevel.requireType = (InventoryType)equipLevelJson["requireType"].GetAsInteger();
                    // Each bonus item takes its id from "id" and its amount from "x", and is added
                    // to that level's bonusItems.
                    equipLevelJson["bonusItem"].GetJsonObjectList()
                        .ForEach(bonusItemjson =>
                        {
                            int id = bonusItemjson["id"].GetAsInteger();
                            int amount = bonusItemjson["x"].GetAsInteger();
                            equipLevel.bonusItems.Add(new BonusFusionItem(id, amount));
                        });
                    equipLevelList.Add(equipLevel);
                });
            return equipLevelList;
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    public static List<ItemInventory> GetItemList(JSONObject jsonInventory)
    {
        try
        {
            List<ItemInventory> itemData = new List<ItemInventory>();
            jsonInventory["item"].GetJsonObjectList()
                .ForEach(itemJson =>
                {
                    GarbageInventory item = GetItem(itemJson);
                    itemData.Add(item);
                });
            return itemData;
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    /// <summary>
    /// Plain items become GarbageInventory entries; only id, name, path, star, exp, buy and sale
    /// are read.
    /// </summary>
    public static GarbageInventory GetItem(JSONObject itemJson)
    {
        try
        {
            return new GarbageInventory()
            {
                refId = itemJson["id"].GetAsInteger(),
                name = itemJson["name"].GetAsString(false),
                path = itemJson["path"].GetAsString(false),
                star = itemJson["star"].GetAsInteger(),
                exp = itemJson["exp"].GetAsInteger(),
                buy = itemJson["buy"].GetAsInteger(),
                sale = itemJson["sale"].GetAsInteger()
            };
        }
        catch (Exception error)
        {
            throw error;
        }
    }

    /// <summary>
    /// Checks "equipment" before "item" and stops at the first problem: a missing key throws
    /// KeyNotFoundException, and a key with fewer than one element throws EmptyListException.
    /// </summary>
    public static void ValidateHasKey(JSONObject json)
    {
        string[] requireKeys = new string[] {
            "equipment",
            "item"
        };
        foreach (string key in requireKeys)
        {
            if (json.HasField(key) == false)
                throw new KeyNotFoundException("Not found " + key + " key.");
            else if (json[key].Count < 1)
                throw new EmptyListException(key);
        }
    }
}
