/*
 * Sells inventory entries through "member.inventory.sell" and parses the player's updated coin and
 * inventories. Sell stores the callback before starting the request coroutine, and both the
 * success and failure handlers report through it. A parse error on a success reply becomes code
 * 500 with the exception message.
 */
using System;

public class InventoryMethodSell : MemberAPI_Method
{
    public class Code : API_Code
    {
        public const int INVALID_INVENTORY_ID = 300;
    }

    public delegate void SellCallback(int code, string message, InventoryResultData inventoryData = null);

    public override string methodName
    {
        get { return "member.inventory.sell"; }
    }

    public SellCallback callback { get; set; }

    public void Sell(InventorySellRequest requestData, SellCallback callback)
    {
        this.callback = callback;

        WWWRequestForm serverRequestForm = new WWWRequestForm();
        this.AddDefaultToServerRequestForm(serverRequestForm);
        // All selected inventory ids go in one field as a bracketed list such as "[12,15]".
        serverRequestForm.AddField("inventoryIDs", requestData.GetInventoryAsString());

        WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
        this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        // Base validation runs first, then the inventoryIDs field must be present.
        ValidateServerRequestFormByKey(serverRequestForm, "inventoryIDs");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // Non-success codes are forwarded unchanged with null data.
        if (API_Helper.CodeIsSuccess(code))
        {
            InventoryResultData inventoryData = null;
            try
            {
                inventoryData = GetInventorySellData(result);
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
    /// Unlike fusion, no achievements are read here, so unlockedAchievements stays null in the
    /// result.
    /// </summary>
    public static InventoryResultData GetInventorySellData(JSONObject resultJson)
    {
        try
        {
            JSONObject member = resultJson["member"];
            InventoryResultData data = new InventoryResultData
            {
                playerCoin = member["coin"].GetAsInteger(),
                playerInventories = MemberMethodDataParser.GetPlayerInventories(member)
            };
            return data;
        }
        catch (Exception error)
        {
            throw error;
        }
    }
}
