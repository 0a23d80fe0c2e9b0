/*
 * Sends a shop purchase request for one shopItemID and turns the member object in the reply into a
 * ShopPurchaseData for the caller. GetData stores the callback, builds a form from the default
 * fields plus shopItemID, and starts the request as a coroutine on the attached MonoBehaviour. The
 * two OnRequestData overrides each end by invoking that stored callback. On a success code the
 * reply is parsed, and any parse exception is reported as code 500 with the exception text instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;

public class ShopMethodPurchase : MemberAPI_Method
{
    public delegate void DataCallback(
        int code, string message,
        ShopPurchaseData purchaseData = null
    );

    public class Code : API_Code
    {
        public const int INVALID_SHOP_ITEM_CODE = 300;
        public const int EXPIRE_SHOP_ITEM_CODE = 301;
        public const int SHOP_ITEM_ID_IS_PURCHASED_CODE = 302;
        public const int NO_MONEY_FOR_PURCHASE_CODE = 303;
    }

    public DataCallback callback { get; set; }
    public override string methodName
    {
        get { return "member.shop.purchase"; }
    }

    public void GetData(ShopPurchaseRequire requireData,
        DataCallback callback)
    {
        // The callback lives on the instance because the result is reported later through the
        // overrides, so a second GetData on the same instance replaces the first caller's
        // callback.
        this.callback = callback;
        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("shopItemID", requireData.shopItemID);
        var request = new WWWRequest(this.monoBehaviour, methodServerUrl,
            requestForm);
        this.monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(
        ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        // shopItemID is checked on top of whatever the base validation covers.
        ValidateServerRequestFormByKey(serverRequestForm, "shopItemID");
    }

    public override void OnRequestDataSuccess(int code, string message,
        JSONObject jsonResultObject)
    {
        // Only a success code carries a payload; other codes get just code and message, so the
        // third argument takes its null default.
        if (API_Helper.CodeIsSuccess(code))
        {
            ShopPurchaseData purchaseData = null;
            try
            {
                var memberJson = jsonResultObject["member"];
                purchaseData = GetPurchaseData(memberJson);
            }
            catch (Exception e)
            {
                // purchaseData is still null here because the assignment never completed, so
                // callers must check the code before reading the payload.
                code = 500;
                message = e.Message;
            }
            callback(code, message, purchaseData);
        }
        else
        {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    /// <summary>
    /// Reads the coin and diamond values and the item type, then picks the parser by type. For
    /// example, a SoulStone purchase builds the data from GetMemberGuardiansList, and every other
    /// type builds it from GetPlayerInventories.
    /// </summary>
    public static ShopPurchaseData GetPurchaseData(JSONObject json)
    {
        var coin = json["coin"].GetAsInteger();
        var diamond = json["diamond"].GetAsInteger();
        // Casting an int to an enum never fails in C#, so a value with no matching ShopItemType
        // member is accepted and falls into the inventory branch.
        var type = (ShopItemType)json["type"].GetAsInteger();

        ShopPurchaseData purchaseData = null;
        if (type == ShopItemType.SoulStone)
        {
            var guardians = MemberMethodDataParser.GetMemberGuardiansList(json);
            purchaseData = new ShopPurchaseData(coin, diamond, type, guardians);
        }
        else
        {
            var playerItems = MemberMethodDataParser.GetPlayerInventories(json);
            purchaseData = new ShopPurchaseData(coin, diamond, type,
                playerItems);
        }
        return purchaseData;
    }

    /// <summary>
    /// Throws KeyNotFoundException when member is absent and EmptyListException when it has fewer
    /// than one element, and returns normally otherwise.
    /// </summary>
    public static void ValidateShopPurchaseArray(JSONObject json)
    {
        string key = "member";
        if (!json.HasField(key))
        {
            var exception = new KeyNotFoundException("Not found " + key
                + " key.");
            throw exception;
        }
        if (json[key].Count < 1)
            throw new EmptyListException(key);
    }
}
