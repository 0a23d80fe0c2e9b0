/*
 * Loads the member's shop from member.shop.data, optionally asking for one shop to be refreshed,
 * and parses the reply into ShopDataResult for a stored callback. GetData builds the form and
 * starts the request coroutine. OnRequestDataSuccess checks that travel and secret are present,
 * reads the member's diamonds and free-refresh times, parses both item lists with GetShopList and
 * GetShopData, then reads the regular refresh times. Any failure along the way becomes code 500
 * with the exception message, and a non-success code reaches the callback without data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class ShopMethodData : MemberAPI_Method
{
    public delegate void DataCallback (int code, string message, ShopDataResult result = null);

    public class Code : API_Code
    {
        public const int EMPTY_LIST = 400;
        public const int NOT_ENOUGH_DIAMOND = 300;
    }

    public DataCallback callback { get; set; }

    public override string methodName
    {
        get{ return "member.shop.data"; }
    }

    public void GetData (ShopType shopTypeRefresh, bool isFreeVungle, DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm ();
        AddDefaultToServerRequestForm (form);

        // Refresh fields are sent only when a shop type is given, so with ShopType.None
        // isFreeVungle is not sent at all. The flag is encoded as 1 or 0.
        if (shopTypeRefresh != ShopType.None) {
            Debug.Log (" Shop Type " + (int)shopTypeRefresh);
            form.AddField ("shopTypeRefresh", (int)shopTypeRefresh);
            form.AddField ("isVungleFreeRefresh", isFreeVungle ? 1 : 0);
        }

        WWWRequest request = new WWWRequest (monoBehaviour, methodServerUrl, form);
        monoBehaviour.StartCoroutine (RequestData (request));
    }

    public override void OnRequestDataSuccess (int code, string message, JSONObject result)
    {
        if (API_Helper.CodeIsSuccess (code)) {
            
            // Created only after validation passes, so a missing travel or secret key leaves it
            // null; a failure later on leaves a partly filled object that is still passed to the
            // callback along with code 500.
            ShopDataResult shopGachaData = null;
            try {
                // Validate Travel
                ValidateHasTravelArray (result);
                // Validate Secret
                ValidateHasSecretArray (result);

                var travelJson = result ["travel"];
                var secretJson = result ["secret"];
                // member is read without a presence check.
                var memberJson = result ["member"];
                
                shopGachaData = new ShopDataResult ();

                //Player
                shopGachaData.playerDiamond = memberJson ["diamond"].GetAsInteger ();
                // Time strings go through DateTimeUtils.SafetyParse; the free-refresh times come
                // from member, while the regular refresh times come from the top level of the
                // reply.
                shopGachaData.vungleTravelTimeStamp = DateTimeUtils.SafetyParse (memberJson ["shopTravelFreeRefreshTime"].GetAsString ());
                shopGachaData.vungleSecretTimeStamp = DateTimeUtils.SafetyParse (memberJson ["shopSecretFreeRefreshTime"].GetAsString ());

                //Travel
                shopGachaData.travelData = GetShopList (travelJson);
                shopGachaData.secretData = GetShopList (secretJson);
                
                shopGachaData.refreshTraveTimeStamp = DateTimeUtils.SafetyParse (result ["shopTravelRefreshTime"].GetAsString ());
                shopGachaData.refreshSecretTimeStamp = DateTimeUtils.SafetyParse (result ["shopSecretRefreshTime"].GetAsString ());

            } catch (Exception e) {
                code = 500;
                message = e.Message;
            }

            callback (code, message, shopGachaData);
        } else {
            callback (code, message);
        }
    }

    public override void OnRequestDataFailed (int code, string message)
    {
        callback (code, message);
    }

    /// <summary>
    /// Keeps the JSON order; a failure on any entry rethrows and drops the whole list.
    /// </summary>
    public static List<ShopTravelSecretData> GetShopList (JSONObject json)
    {
        try {
            List<ShopTravelSecretData> shopList = new List<ShopTravelSecretData> ();
            json.GetJsonObjectList ().ForEach ((JSONObject newsJsonObject) => {
                ShopTravelSecretData shopData = GetShopData (newsJsonObject);
                shopList.Add (shopData);
            });

            return shopList;

        } catch (Exception e) {
            throw e;
        }
    }

    /// <summary>
    /// Reads the common listing fields first, then builds the item by type. Equipment sets the JSON
    /// level on the object GetEquipmentByRefID returns; Garbage uses the looked-up object;
    /// SoulStone builds a new SoulStone named after the guardian with this refID plus " Soul
    /// Stone", with soul set to value. Other types keep a null item.
    /// </summary>
    public static ShopTravelSecretData GetShopData (JSONObject shopDataJsonObject)
    {
        int id = shopDataJsonObject ["id"].GetAsInteger ();
        ShopItemType type = (ShopItemType)shopDataJsonObject ["type"].GetAsInteger ();
        int refID = shopDataJsonObject ["refID"].GetAsInteger ();
        PriceType priceType = (PriceType)shopDataJsonObject ["priceType"].GetAsInteger ();
        int price = shopDataJsonObject ["price"].GetAsInteger ();
        bool purchase = shopDataJsonObject ["purchased"].GetAsBool ();
        int value = shopDataJsonObject ["value"].GetAsInteger ();
        ItemInventory item = null;

        switch (type) {
        case ShopItemType.Equipment:
            var level = shopDataJsonObject ["level"].GetAsInteger ();
            EquipmentInventory equipmentModel = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID (refID);
            equipmentModel.level = level;
            item = equipmentModel;
            break;

        case ShopItemType.Garbage:
            GarbageInventory garbageModel = Singleton <InventoryModelContainer>.Instance.GetGarbageByRefID (refID);
            item = garbageModel;
            break;
        case ShopItemType.SoulStone:
            SoulStone soulstone = new SoulStone () {
                name = Singleton<GuardianModelContainer>.Instance.GetGuardianByRefID (refID).name + " Soul Stone",
                refId = refID,
                soul = value
            };
            item = soulstone;
            break;
        }
        ShopTravelSecretData travel = new ShopTravelSecretData (id, type, priceType, price, purchase, value, item);
        return travel;
    }

    public static void ValidateHasTravelArray (JSONObject json)
    {
        string key = "travel";
        ValidateHasShopArray (json, key);
    }

    public static void ValidateHasSecretArray (JSONObject json)
    {
        string key = "secret";
        ValidateHasShopArray (json, key);
    }

    /// <summary>
    /// Checks only that the key exists; unlike the gacha and news validators, an empty array is
    /// accepted and parses to an empty list.
    /// </summary>
    public static void ValidateHasShopArray (JSONObject json, string key)
    {
        if (!json.HasField (key)) {
            throw new KeyNotFoundException ("Not found " + key + " key.");
        }
    }
}
