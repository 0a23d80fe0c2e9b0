/*
 * Requests the secret shop unlock for the member and passes back the diamond value read from the
 * member object of the reply. Unlock sends only the default form fields, stores the callback and
 * starts the request coroutine on the host MonoBehaviour. The success override parses only on a
 * success code and turns any parse exception into code 500. The failure override forwards code and
 * message unchanged.
 */
using System;
using System.Collections.Generic;

public class ShopMethodSecretUnlock : MemberAPI_Method
{
    public delegate void DataCallback(
        int code, string message,
        SecretShopUnlockData secretData = null
    );

    public class Code : API_Code
    {
        public const int ALREADY_UNLOCK = 300;
        public const int NOT_ENOUGH_DIAMOND = 301;
    }

    public DataCallback callback { get; set; }
    public override string methodName
    {
        get { return "member.shop.secret.unlock"; }
    }

    public void Unlock(DataCallback callback)
    {
        // Kept for the overrides that report the result later, so one instance serves one pending
        // unlock at a time.
        this.callback = callback;
        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        var request = new WWWRequest(monoBehaviour, methodServerUrl,
            requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message,
        JSONObject jsonResultObject)
    {
        if (API_Helper.CodeIsSuccess(code))
        {
            SecretShopUnlockData unlockData = null;
            try
            {
                var memberJson = jsonResultObject["member"];
                unlockData = GetUnlockData(memberJson);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
            // After a parse error unlockData is still null, so callers have to check the code
            // before using it.
            callback(code, message, unlockData);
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
    /// Only the diamond field is read, and any exception raised here is mapped to code 500 by
    /// OnRequestDataSuccess.
    /// </summary>
    public static SecretShopUnlockData GetUnlockData(JSONObject unlockJson)
    {
        var diamond = unlockJson["diamond"].GetAsInteger();
        var data = new SecretShopUnlockData(diamond);
        return data;
    }

    /// <summary>
    /// This is the same rule as the purchase validator: member must be present and hold at least
    /// one element.
    /// </summary>
    public static void ValidateShopSecretUnlockArray(JSONObject json)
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
