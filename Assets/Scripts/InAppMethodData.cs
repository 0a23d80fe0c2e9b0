/*
 * Requests the iap.data product catalogue and parses it into InAppDataResult. On a success code
 * the reply must hold coins, diamonds and energies arrays. Each element becomes an
 * InAppPurchaseObject tagged with the purchase type of its array, plus an optional package of
 * rewards. Validation or parse exceptions turn into code 500. The callback receives null data
 * whenever the code is not a success or parsing failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InAppMethodData : DataAPI_Method
{
    public class Code : API_Code
    {
        public const int NOT_ENOUGH_DIAMOND = 300;
        public const int EMPTY_LIST = 400;
    }

    public delegate void DataCallback(int code, string message, InAppDataResult result = null);

    public override string methodName
    {
        get
        {
            return "iap.data";
        }
    }

    protected override string fileName
    {
        get
        {
            return "InAppPurchase";
        }
    }

    public DataCallback callback
    {
        get;
        set;
    }

    public void GetData(DataCallback callback)
    {
        this.callback = callback;
        var form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // Declared outside the success check, so non-success codes also reach the single callback
        // call below with null data.
        InAppDataResult dataResult = null;
        if (API_Helper.CodeIsSuccess(code))
        {
            try
            {
                // All three arrays are validated before any is parsed, so a missing one fails the
                // request before any partial list is built.
                ShopMethodData.ValidateHasShopArray(result, "coins");
                ShopMethodData.ValidateHasShopArray(result, "diamonds");
                ShopMethodData.ValidateHasShopArray(result, "energies");

                JSONObject jsonCoinsObject = result["coins"];
                JSONObject jsonDiamondsObject = result["diamonds"];
                JSONObject jsonEnergiesObject = result["energies"];

                dataResult = new InAppDataResult();

                // The type argument is what separates the three lists; no type field is read from
                // the JSON elements.
                dataResult.coins = GetInAppObjectList(jsonCoinsObject, InAppPurchaseObject.PurchaseType.Coin);
                dataResult.diamonds = GetInAppObjectList(jsonDiamondsObject, InAppPurchaseObject.PurchaseType.Diamond);
                dataResult.energies = GetInAppObjectList(jsonEnergiesObject, InAppPurchaseObject.PurchaseType.Energy);
            }
            catch (Exception ex)
            {
                code = 500;
                message = ex.Message;
            }
        }
        callback(code, message, dataResult);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    public static List<InAppPurchaseObject> GetInAppObjectList(JSONObject json, InAppPurchaseObject.PurchaseType type)
    {
        try
        {
            List<InAppPurchaseObject> iapList = new List<InAppPurchaseObject>();
            json.GetJsonObjectList().ForEach(delegate (JSONObject x) {
                InAppPurchaseObject tmpObject = GetInAppObjectFromJson(x, type);
                iapList.Add(tmpObject);
            });
            return iapList;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public static InAppPurchaseObject GetInAppObjectFromJson(JSONObject x, InAppPurchaseObject.PurchaseType type)
    {
        var id = x["id"].GetAsInteger();
        var productID = x["storeID"].GetAsString();
        var value = x["value"].GetAsInteger();
        var bonusValue = x["bonusValue"].GetAsInteger();
        var totalValue = x["totalValue"].GetAsInteger();
        var price = x["price"].GetAsFloat();
        var icon = x["icon"].GetAsString();

        // price is passed on unchanged, with no conversion between the JSON value and the
        // priceInDollar argument.
        var priceInDollar = price;
        var InAppPackageObject = GetInAppPurchasePackageFromJson(x["package"]);

        return new InAppPurchaseObject(id, productID, value, totalValue, bonusValue, priceInDollar, string.Empty, type, icon, InAppPackageObject);
    }

    public static InAppPurchasePackageObject GetInAppPurchasePackageFromJson(JSONObject x)
    {
        // An empty object, whose ToString is "{}", means no package and returns null; otherwise
        // title and rewards are read.
        if (x.ToString() != "{}")
        {
            string title = x["title"].GetAsString();
            List<Reward> rewards = GetRewardPackage(x["rewards"]);
            return new InAppPurchasePackageObject(title, rewards);
        }
        return null;
    }

    public static List<Reward> GetRewardPackage(JSONObject rewardJsonList)
    {
        // Produces one Reward per array element, in array order; an empty array gives an empty
        // list.
        List<Reward> rewards = rewardJsonList.GetJsonObjectList().Select(rewardJson => {
            return RewardParserHelper.GetReward(rewardJson);
        }).ToList();
        return rewards;
    }
}
