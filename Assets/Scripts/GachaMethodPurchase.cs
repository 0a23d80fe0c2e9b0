/*
 * Sends a gacha purchase request to the server method member.gacha.purchase and parses the reply
 * into GachaPurchaseData for a caller-supplied callback. GetPurchaseData stores the callback,
 * builds a form with the default fields plus type and time, and starts the request as a coroutine
 * on the owning MonoBehaviour. The overrides OnRequestDataSuccess and OnRequestDataFailed each end
 * by invoking that stored callback. On a success code the reply must contain non-empty gacha and
 * member entries before GetGachaPurchaseData assembles the result. The static helpers hold no
 * state and can be called without an instance.
 */
using System;
using System.Collections.Generic;

public class GachaMethodPurchase : MemberAPI_Method
{
    /// <summary>
    /// purchaseData is left out, and so null, on every failure path, so callers check code before
    /// using it.
    /// </summary>
    public delegate void DataCallback (int code, string message, GachaPurchaseData purchaseData = null);

    /// <summary>
    /// Purchase-specific result codes added to those of API_Code; a non-success code from the
    /// server is passed to the callback unchanged.
    /// </summary>
    public class Code : API_Code
    {
        public const int INVALID_GACHA_ID = 300;
        public const int INVALID_GACHA_TYPE = 301;
        public const int NOT_ENOUGH_COIN = 302;
        public const int NOT_ENOUGH_DIAMOND = 303;
    }


    public DataCallback callback { get; set; }

    public override string methodName {
        get{ return "member.gacha.purchase"; }
    }

    public void GetPurchaseData (GachaPurchaseRequire requireData, DataCallback callback)
    {
        // The callback is stored before the request starts because both result handlers read it
        // from this property; reusing one instance for two overlapping requests would send both
        // replies to the later callback.
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm ();
        AddDefaultToServerRequestForm (form);
        // The gacha type enum is sent as its integer value.
        form.AddField ("type", (int)requireData.type);
        form.AddField ("time", requireData.time);
        WWWRequest request = new WWWRequest (monoBehaviour, methodServerUrl, form);
        monoBehaviour.StartCoroutine (RequestData (request));
    }

    /// <summary>
    /// Adds type and time to the keys the base class requires, matching the two fields
    /// GetPurchaseData adds to the form.
    /// </summary>
    public override void ValidateServerRequestForm (ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm (serverRequestForm);
        ValidateServerRequestFormByKey (serverRequestForm, "type");
        ValidateServerRequestFormByKey (serverRequestForm, "time");
    }

    public override void OnRequestDataSuccess (int code, string message, JSONObject jsonResultObject)
    {
        // Stays null unless every validation and parse step succeeds, so both a non-success code
        // and a thrown parse error deliver null data.
        GachaPurchaseData purchaseData = null;

        if (API_Helper.CodeIsSuccess (code)) {
            try {

                // Validate Gacha
                ValidateGachaArray (jsonResultObject);

                // Validate Member
                ValidateMemberArray (jsonResultObject);

                purchaseData = GetGachaPurchaseData (jsonResultObject);

            } catch (Exception e) {
                // Any validation or parse failure is reported as code 500 with the exception
                // message, replacing the success code.
                code = 500;
                message = e.Message;
            }
        }

        callback (code, message, purchaseData);
    }

    public override void OnRequestDataFailed (int code, string message)
    {
        callback (code, message);
    }

    /// <summary>
    /// Throws KeyNotFoundException when gacha is absent and EmptyListException when it has zero
    /// entries; ValidateMemberArray applies the same two checks to member.
    /// </summary>
    public static void ValidateGachaArray (JSONObject json)
    {
        string key = "gacha";
        if (!json.HasField (key)) {
            throw new KeyNotFoundException ("Not found " + key + " key.");
        } else if (json [key].Count < 1) {
            throw new EmptyListException (key);
        }
    }

    public static void ValidateMemberArray (JSONObject json)
    {
        string key = "member";
        if (!json.HasField (key)) {
            throw new KeyNotFoundException ("Not found " + key + " key.");
        } else if (json [key].Count < 1) {
            throw new EmptyListException (key);
        }
    }

    /// <summary>
    /// Expects gacha and member to have been validated already; unlockedAchievements gets no check
    /// here and is handed straight to its parser.
    /// </summary>
    public static GachaPurchaseData GetGachaPurchaseData (JSONObject purchaseJson)
    {
        var gachaJson = purchaseJson ["gacha"];

        var memberJson = purchaseJson ["member"];
        int coin = memberJson ["coin"].GetAsInteger ();
        int diamond = memberJson ["diamond"].GetAsInteger ();

        var unlockedArchievements = UnlockedAchievementsParser.GetUnlockedAchievements (purchaseJson ["unlockedAchievements"]);

        var gachaItems = GetGachaList (gachaJson);

        GachaPurchaseData purchaseData = new GachaPurchaseData (gachaItems,
                                                                coin,
                                                                diamond,
                                                                MemberMethodDataParser.GetPlayerInventories (memberJson),
                                                                MemberMethodDataParser.GetMemberGuardiansList (memberJson),
                                                                unlockedArchievements
        );

        return purchaseData;
    }

    public static List<ShopGachaData> GetGachaList (JSONObject gachaJson)
    {
        List<ShopGachaData> gachaList = new List<ShopGachaData> ();

        gachaJson.GetJsonObjectList ().ForEach ((JSONObject jsonObj) => {
            ShopGachaData gacha = GetShopData (jsonObj);
            gachaList.Add (gacha);
        });

        return gachaList;
    }

    /// <summary>
    /// Builds one gacha result. For Equipment the level from the JSON is set on the object
    /// GetEquipmentByRefID returns; Garbage uses the looked-up object as is; SoulStone builds a new
    /// SoulStone whose soul is value. Any other type leaves item null while type and value are
    /// still kept.
    /// </summary>
    public static ShopGachaData GetShopData (JSONObject jsonObj)
    {
        ShopItemType type = (ShopItemType)jsonObj ["type"].GetAsInteger ();
        int refID = jsonObj ["refID"].GetAsInteger ();
        int value = jsonObj ["value"].GetAsInteger ();
        ItemInventory item = null;

        switch (type) {
        case ShopItemType.Equipment:
            var level = jsonObj ["level"].GetAsInteger ();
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
                refId = refID,
                soul = value
            };
            item = soulstone;
            break;
        }

        ShopGachaData res = new ShopGachaData (type, value, item);
        return res;
    }
}
