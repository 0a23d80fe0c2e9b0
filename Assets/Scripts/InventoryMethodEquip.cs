/*
 * Sends an equip request to "member.inventory.equip" with one inventory ID per slot and parses the
 * member's equipped slots from the reply. Equip stores the callback before starting the coroutine
 * that ends in OnRequestDataSuccess or OnRequestDataFailed, and both of these call it. A parse
 * error on a success reply becomes code 500 with the exception message and null data.
 */
using System;

public class InventoryMethodEquip : MemberAPI_Method
{
    public class Code : API_Code
    {
        public const int INVALID_INVENTORY_ID = 300;
    }

    /// <summary>
    /// inventoryEquipData is null whenever the code is not a success or parsing failed.
    /// </summary>
    public delegate void EquipCallback(int code, string message, InventoryEquipData inventoryEquipData = null);

    public override string methodName
    {
        get { return "member.inventory.equip"; }
    }

    public EquipCallback callback { get; set; }

    public void Equip(InventoryEquipRequest requestData, EquipCallback callback)
    {
        this.callback = callback;

        WWWRequestForm serverRequestForm = new WWWRequestForm();
        this.AddDefaultToServerRequestForm(serverRequestForm);
        serverRequestForm.AddField("weaponInventoryID", requestData.weaponID);
        serverRequestForm.AddField("helmInventoryID", requestData.helmID);
        serverRequestForm.AddField("shieldInventoryID", requestData.shieldID);
        serverRequestForm.AddField("suitInventoryID", requestData.suitID);

        WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
        this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
    }

    /// <summary>
    /// Base validation runs first, then each of the four slot fields must be present in the form.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "weaponInventoryID");
        ValidateServerRequestFormByKey(serverRequestForm, "helmInventoryID");
        ValidateServerRequestFormByKey(serverRequestForm, "shieldInventoryID");
        ValidateServerRequestFormByKey(serverRequestForm, "suitInventoryID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {        
        // Non-success codes are forwarded unchanged and the data argument stays null.
        if (API_Helper.CodeIsSuccess(code))
        {
            InventoryEquipData data = null;
            try
            {
                data = GetInventoryEquipData(result);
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
    /// Reads member.equipped and takes the "id" of each slot object; the suit ID comes from the
    /// "suite" key.
    /// </summary>
    public static InventoryEquipData GetInventoryEquipData(JSONObject resultJson)
    {
        try
        {
            JSONObject equippedJson = resultJson["member"]["equipped"];
            InventoryEquipData data = new InventoryEquipData
            {
                weaponID = equippedJson["weapon"]["id"].GetAsInteger(),
                shieldID = equippedJson["shield"]["id"].GetAsInteger(),
                helmID = equippedJson["helm"]["id"].GetAsInteger(),
                suitID = equippedJson["suite"]["id"].GetAsInteger()
            };
            return data;
        }
        catch (Exception error)
        {
            throw error;
        }
    }
}
