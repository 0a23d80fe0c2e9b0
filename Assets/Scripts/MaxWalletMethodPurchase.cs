/*
 * Sends a max wallet purchase through "member.maxwallet.purchase" and returns the player's
 * diamond, coin and max wallet values from the reply. Purchase stores the callback, adds the
 * requested value to the form and starts the request coroutine. The success and failure handlers
 * both report through the stored callback.
 */
using System;

public class MaxWalletMethodPurchase : MemberAPI_Method
{
    public class Code : API_Code
    {
        public const int INVALID_VALUE = 300;

        /// <summary>
        /// True only for code 300, this endpoint's invalid value code.
        /// </summary>
        public static bool CodeIsInvalidValue(int code)
        {
            return code.Equals(MaxWalletMethodPurchase.Code.INVALID_VALUE);
        }
    }

    public delegate void DataCallback(int code, string message, MaxWalletPurchaseData maxWalletPurchaseData = null);

    public override string methodName
    {
        get { return "member.maxwallet.purchase"; }
    }

    public DataCallback callback { get; set; }

    public void Purchase(MaxWalletPurchaseRequest requestData, DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm serverRequestForm = new WWWRequestForm();
        this.AddDefaultToServerRequestForm(serverRequestForm);
        this.AddDefaultMaxWalletPurchaseForm(serverRequestForm, requestData.value);

        WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
        this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // A parse error on a success reply becomes code 500 with the exception message and null
        // data; other codes are forwarded unchanged.
        if (API_Code.CodeIsSuccess(code))
        {
            MaxWalletPurchaseData maxWalletPurchaseData = null;
            try
            {
                maxWalletPurchaseData = GetMaxWalletPurchaseData(result);
            }
            catch (Exception error)
            {
                code = 500;
                message = error.Message;
            }
            this.callback(code, message, maxWalletPurchaseData);
        }
        else
        {
            this.callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        this.callback(code, message);
    }

    /// <summary>
    /// Has no try block of its own, so any exception here is caught by OnRequestDataSuccess and
    /// reported as code 500.
    /// </summary>
    public static MaxWalletPurchaseData GetMaxWalletPurchaseData(JSONObject resultJson)
    {
        JSONObject member = resultJson["member"];

        int diamond = member["diamond"].GetInteger();
        int coin = member["coin"].GetInteger();
        int maxWallet = member["maxWallet"].GetInteger();

        MaxWalletPurchaseData maxWalletPurchaseData = new MaxWalletPurchaseData
        {
            playerDiamond = diamond,
            playerCoin = coin,
            playerMaxWallet = maxWallet
        };
        return maxWalletPurchaseData;
    }

    /// <summary>
    /// The value is sent under "value", the key that ValidateServerRequestForm then requires.
    /// </summary>
    public void AddDefaultMaxWalletPurchaseForm(ServerRequestForm serverRequestForm, int value)
    {
        serverRequestForm.AddField("value", value);
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "value");
    }
}
