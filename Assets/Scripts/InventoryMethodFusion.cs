/*
 * Sends a fusion request to "member.inventory.fusion" naming the equipment, the required item and
 * the consumed items, then parses the player's coin, inventories and unlocked achievements from
 * the reply. Fusion stores the callback before starting the request coroutine; the base class then
 * calls the success or failure handler, and both report through that callback. Parse errors on a
 * success reply become code 500 with the exception message.
 */
using System;

public class InventoryMethodFusion : MemberAPI_Method
{
    public class Code : API_Code
    {
        public const int INVALID_EQUIPMENT_ID = 300;
        public const int MAX_LEVEL_EQUIPMENT = 301;
        public const int INVALID_REQUIRE_ITEM_ID = 302;
        public const int INVALID_FUSION_ITEM_ID = 303;
    }

    public delegate void FusionCallback(int code, string message, InventoryResultData inventoryFusionData = null);
    
    public override string methodName
    {
        get { return "member.inventory.fusion"; }
    }

    public FusionCallback callback { get; set; }

    public void Fusion(InventoryFusionRequest requestData, FusionCallback callback)
    {
        this.callback = callback;

        WWWRequestForm serverRequestForm = new WWWRequestForm();
        this.AddDefaultToServerRequestForm(serverRequestForm);
        serverRequestForm.AddField("equipmentID", requestData.equipmentID);
        serverRequestForm.AddField("requireItemID", requestData.requireItemID);
        // Fusion item ids travel as one bracketed string such as "[4,9]", built by
        // GetFusionItemsAsString.
        serverRequestForm.AddField("fusionItemIDs", requestData.GetFusionItemsAsString());

        WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
        this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
    }

    /// <summary>
    /// Base validation runs first, then all three fusion fields must be present.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "equipmentID");
        ValidateServerRequestFormByKey(serverRequestForm, "requireItemID");
        ValidateServerRequestFormByKey(serverRequestForm, "fusionItemIDs");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // Non-success codes reach the callback unchanged with null data.
        if (API_Helper.CodeIsSuccess(code))
        {
            InventoryResultData data = null;
            try
            {
                data = GetInventoryFusionData(result);
            }
            catch (Exception error)
            {
                code = 500;
                message = error.Message;
            }
            this.callback(code, message, data);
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
    /// Coin and inventories come from "member", but achievements come from the top-level
    /// "unlockedAchievements" key.
    /// </summary>
    public static InventoryResultData GetInventoryFusionData(JSONObject resultJson)
    {
        try
        {
            JSONObject member = resultJson["member"];
            InventoryResultData data = new InventoryResultData
            {
                playerCoin = member["coin"].GetAsInteger(),
                playerInventories = MemberMethodDataParser.GetPlayerInventories(member),
                unlockedAchievements = UnlockedAchievementsParser.GetUnlockedAchievements(resultJson["unlockedAchievements"])
            };
            return data;
        }
        catch (Exception error)
        {
            throw error;
        }
    }
}
