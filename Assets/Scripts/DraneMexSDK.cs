/*
 * Bridges Unity C# code to an Android Java layer for login, auto login, logout, account binding,
 * web top-up and payment requests. Start must run first: it looks up the current Unity player
 * activity, stores it in static properties and sends this GameObject's name through the Java
 * "init" call. Each public Request method stores its success and failure delegates in static
 * fields and then fires the matching Java call. The instance handlers further down are never
 * called from C#. Each one takes a single string, invokes the stored delegate and then clears it,
 * so one registration fires at most once.
 */
using UnityEngine;
using System;
using PPS.Util;
using System.Collections.Generic;

//MonoBehaviour must attach to GameObject
public class DraneMexSDK : MonoBehaviour
{

    //Regist when call request login
    public static OnRequestLoginDraneMexWithPackageNameSuccessCallback onRequestLoginDraneMexWithPackageNameSuccess_delegateObject;
    /// <summary>
    /// Pending callbacks live in these static fields, one success/failure pair per request kind.
    /// They are shared by every instance, so a new request of the same kind replaces any pair still
    /// waiting.
    /// </summary>
    public static OnRequestLoginDraneMexWithPackageNameFailureCallback onRequestLoginDraneMexWithPackageNameFailure_delegateObject;
    public static OnRequestReceiveSuccessCallback onRequestReceiveSuccessCallback_delegateObject;
    public static OnRequestReceiveFailureCallback onRequestReceiveFailureCallback_delegateObject;
    public static OnRequestLogoutDraneMexSuccessCallback onRequestLogoutDraneMexSuccessCallback_delegateObjec;
    public static OnRequestLogoutDraneMexFailureCallback onRequestLogoutDraneMexFailureCallback_delegateObjec;
    public static OnRequestBindAccountSuccessCallback onRequestBindAccountSuccessCallback_delegateObject;
    public static OnRequestBindAccountFailureCallback onRequestBindAccountFailureCallback_delegateObject;
    public static OnRequestWebTopupSuccessCallBack onRequestWebTopupSuccessCallBack_delegateObject;
    public static OnRequestWebTopupFailureCallBack onRequestWebTopupFailureCallBack_delegateObject;
    public static OnRequestWalletPaymentSuccessCallBack onRequestWalletPaymentSuccessCallBack_delegateObject;
    public static OnRequestWalletPaymentFailureCallBack onRequestWalletPaymentFailureCallBack_delegateObject;
    public static OnRequestPaymentSuccessCallBack onRequestPaymentSuccessCallBack_delegateObject;
    public static OnRequestPaymentFailureCallBack onRequestPaymentFailureCallBack_delegateObject;


    /// <summary>
    /// Handle to the Java UnityPlayer class, used only in Start to read its currentActivity static
    /// field.
    /// </summary>
    public static UnityEngine.AndroidJavaClass  UnityPlayer
    {
      get;
      private set;
    }

    /// <summary>
    /// Set only in Start and null before then. Any bridge method called before Start dereferences
    /// null and throws NullReferenceException.
    /// </summary>
    public static UnityEngine.AndroidJavaObject CurrentActivity
    {
      get;
      private set;
    }

    /// <summary>
    /// Unity calls Start once before the object's first Update, so the SDK is unusable until this
    /// GameObject is active in a loaded scene and that point is reached.
    /// </summary>
    private void Start()
    {

        Debug.Log("DraneMexSDK Start!!!" + transform.name);

        UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");

        CurrentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // CallStatic on an AndroidJavaObject invokes a static method of that object's Java class.
        // This call and every later bridge call therefore target statics of the activity class,
        // not the activity instance.
        CurrentActivity.CallStatic("init", transform.name);
    }

    /// <summary>
    /// Forwards the partner code to Java initPartnerCode; no delegate is stored.
    /// </summary>
    public static void InitLogin(string partnerCode)
    {
        _InitLogin(partnerCode);
    }

    public static void RequestCallbackFromDraneMex()
    {
    }

    /// <summary>
    /// Passes the flag unchanged to Java useSandbox.
    /// </summary>
    public static void UseSandBox(bool isUseSandBox)
    {
        _UseSandBox(isUseSandBox);
    }

    /// <summary>
    /// The parameters share the static fields' names, so the DraneMexSDK. prefix is what makes
    /// these assignments reach the fields. Both delegates are stored before the Java call so they
    /// are in place whenever a handler runs; a second call before a result replaces the first pair.
    /// </summary>
    public static void RequestLoginDranemexWithPackageName(string partnerCode,int domain,string action,OnRequestLoginDraneMexWithPackageNameSuccessCallback onRequestLoginDraneMexWithPackageNameSuccess_delegateObject, OnRequestLoginDraneMexWithPackageNameFailureCallback onRequestLoginDraneMexWithPackageNameFailure_delegateObject)
    {
        DraneMexSDK.onRequestLoginDraneMexWithPackageNameSuccess_delegateObject = onRequestLoginDraneMexWithPackageNameSuccess_delegateObject;
        DraneMexSDK.onRequestLoginDraneMexWithPackageNameFailure_delegateObject = onRequestLoginDraneMexWithPackageNameFailure_delegateObject;
        _RequestLoginDranemexWithPackageName(partnerCode,domain,action);
    }

    /// <summary>
    /// Uses the same two login fields as RequestLoginDranemexWithPackageName. If a normal login and
    /// an auto login overlap, whichever was registered last receives the result.
    /// </summary>
    public static void RequestAutoLoginDranemexWithPackageName(string partnerCode, OnRequestLoginDraneMexWithPackageNameSuccessCallback onRequestLoginDraneMexWithPackageNameSuccess_delegateObject, OnRequestLoginDraneMexWithPackageNameFailureCallback onRequestLoginDraneMexWithPackageNameFailure_delegateObject)
    {
        DraneMexSDK.onRequestLoginDraneMexWithPackageNameSuccess_delegateObject = onRequestLoginDraneMexWithPackageNameSuccess_delegateObject;
        DraneMexSDK.onRequestLoginDraneMexWithPackageNameFailure_delegateObject = onRequestLoginDraneMexWithPackageNameFailure_delegateObject;
        _RequestAutoLoginDranemexWithPackageName(partnerCode);
    }

    /// <summary>
    /// Registers only the success delegate; onRequestReceiveFailureCallback_delegateObject is left
    /// as it was.
    /// </summary>
    public static void GetReceiveParameterWithIntent(OnRequestReceiveSuccessCallback onRequestReceiveSuccessCallback_delegateObject)
    {
        Debug.Log("Regist delegate GetReceiveParameterWithIntent");
        DraneMexSDK.onRequestReceiveSuccessCallback_delegateObject = onRequestReceiveSuccessCallback_delegateObject;
        _GetReceiveParameterWithIntent();
    }

    /// <summary>
    /// Returns the boolean from Java isInit through CallStatic&lt;bool&gt;.
    /// </summary>
    public static bool isInit()
    {
        Debug.Log("Regist delegate GetReceiveParameterWithIntent");
        return _IsInit();
    }

    public static void RequestLogoutDraneMex(OnRequestLogoutDraneMexSuccessCallback onRequestLogoutDraneMexSuccessCallback_delegateObjec, OnRequestLogoutDraneMexFailureCallback onRequestLogoutDraneMexFailureCallback_delegateObjec)
    {
        Debug.Log("Regist delegate RequestLogoutDraneMex");
        DraneMexSDK.onRequestLogoutDraneMexSuccessCallback_delegateObjec = onRequestLogoutDraneMexSuccessCallback_delegateObjec;
        DraneMexSDK.onRequestLogoutDraneMexFailureCallback_delegateObjec = onRequestLogoutDraneMexFailureCallback_delegateObjec;
        _RequestLogoutDraneMex();
    }

    /// <summary>
    /// Returns the raw int from Java getLoginStatus; no conversion is applied here.
    /// </summary>
    public static int getLoginStatus()
    {
        Debug.Log("getLoginStatus");
        return _GetLoginStatus();
    }

    /// <summary>
    /// Stores both bind delegates, replacing any pending pair, and then starts the Java request.
    /// </summary>
    public static void RequestBindAccount(OnRequestBindAccountSuccessCallback onRequestBindAccountSuccessCallback_delegateObject,
     OnRequestBindAccountFailureCallback onRequestBindAccountFailureCallback_delegateObject)
    {
        Debug.Log("Regist delegate RequestLogoutDraneMex");
        DraneMexSDK.onRequestBindAccountSuccessCallback_delegateObject = onRequestBindAccountSuccessCallback_delegateObject;
        DraneMexSDK.onRequestBindAccountFailureCallback_delegateObject = onRequestBindAccountFailureCallback_delegateObject;

        _RequestBindAccount();
    }

    /// <summary>
    /// Merchant code and key are passed in that order; nothing is registered for a result.
    /// </summary>
    public static void InitWalletPayment(string merchantCode, string merchantKey)
    {
        _initWalletPayment( merchantCode, merchantKey);
    }

    public static void InitPayment(string merchantCode, string merchantKey)
    {
        _initPayment(merchantCode, merchantKey);
    }

    /// <summary>
    /// Sends all four strings in one Java call, payment pair first and then wallet pair.
    /// </summary>
    public static void InitPaymentAndWalletPayment(string paymentMerchantCode, string paymentMerchantKey, string walletMerchantCode, string walletMerchantKey)
    {
        _initPaymentAndWalletPayment(paymentMerchantCode, paymentMerchantKey, walletMerchantCode, walletMerchantKey);
    }

    /// <summary>
    /// The failure parameter name ends in a double t, so it does not shadow the field; the prefix
    /// is kept for symmetry with the success line.
    /// </summary>
    public static void RequestWebTopup(PPSConstants.WebTopUpMode mode, OnRequestWebTopupSuccessCallBack onRequestWebTopupSuccessCallBack_delegateObject, OnRequestWebTopupFailureCallBack onRequestWebTopupFailureCallBack_delegateObjectt)
    {
        DraneMexSDK.onRequestWebTopupSuccessCallBack_delegateObject = onRequestWebTopupSuccessCallBack_delegateObject;
        DraneMexSDK.onRequestWebTopupFailureCallBack_delegateObject = onRequestWebTopupFailureCallBack_delegateObjectt;
        _requestWebTopup(mode);
    }

    /// <summary>
    /// Amount and currency travel as strings, so any number formatting is up to the caller.
    /// </summary>
    public static void RequestWalletPayment(string transactionId, string customerId, string itemName, string itemAmount, string itemCurrency, OnRequestWalletPaymentSuccessCallBack onRequestWalletPaymentSuccessCallBack_delegateObject, OnRequestWalletPaymentFailureCallBack onRequestWalletPaymentFailureCallBack_delegateObject)
    {
        DraneMexSDK.onRequestWalletPaymentSuccessCallBack_delegateObject = onRequestWalletPaymentSuccessCallBack_delegateObject;
        DraneMexSDK.onRequestWalletPaymentFailureCallBack_delegateObject = onRequestWalletPaymentFailureCallBack_delegateObject;
        _requestWalletPayment(transactionId, customerId, itemName, itemAmount, itemCurrency);
    }

    /// <summary>
    /// Only transaction and customer ids are sent; the result reaches the payment handlers below.
    /// </summary>
    public static void RequestPayment(string transactionId, string customerId, OnRequestPaymentSuccessCallBack onRequestPaymentSuccessCallBack_delegateObject, OnRequestPaymentFailureCallBack onRequestPaymentFailureCallBack_delegateObject)
    {
        DraneMexSDK.onRequestPaymentSuccessCallBack_delegateObject = onRequestPaymentSuccessCallBack_delegateObject;
        DraneMexSDK.onRequestPaymentFailureCallBack_delegateObject = onRequestPaymentFailureCallBack_delegateObject;
        _requestPayment(transactionId, customerId);
    }

    static void _InitLogin(string partnerCode)
    {
        Debug.Log("Unity ==> _InitLogin: " + CurrentActivity);
        // Arguments go in an object array matching the params parameter of CallStatic; element
        // order must match the Java method's parameter order.
        CurrentActivity.CallStatic("initPartnerCode", new object[] { partnerCode});

    }

    static void _UseSandBox(bool isUseSandBox)
    {
        Debug.Log("Unity ==> _UseSandBox");
        CurrentActivity.CallStatic("useSandbox", new object[] { isUseSandBox });
    }

    static void _RequestLoginDranemexWithPackageName(string partnerCode,int domain,string action)
    {
        // The int domain is boxed into the array alongside the two strings, in the order
        // partnerCode, domain, action.
        CurrentActivity.CallStatic("requestLoginDranemexWithPackageName", new object[] { partnerCode, domain, action });
    }

    static void _RequestAutoLoginDranemexWithPackageName(string partnerCode)
    {
        CurrentActivity.CallStatic("requestAutoLoginDraneMexWithPackageName", new object[] { partnerCode});
    }

    static void _GetReceiveParameterWithIntent()
    {
        Debug.Log("Unity ==> _GetReceiveParameterWithIntent: ");
        // No arguments; only the success delegate was stored beforehand by
        // GetReceiveParameterWithIntent.
        CurrentActivity.CallStatic("getReceiveParameterWithIntent");
    }

    static void _RequestLogoutDraneMex()
    {
        CurrentActivity.CallStatic("requestLogoutDraneMex");
    }

    static bool _IsInit()
    {
       // CallStatic<bool> converts the Java return value to a C# bool.
       return CurrentActivity.CallStatic<bool>("isInit");
    }

    static int _GetLoginStatus()
    {
       // CallStatic<int> returns the Java int as is; PPSConstants.LoginStatus uses 0, 1 and 2 for
       // comparable states.
       return CurrentActivity.CallStatic<int>("getLoginStatus");
    }

    static void _RequestBindAccount()
    {
        CurrentActivity.CallStatic("requestBindAccount");
    }


    //============Login=======================
    void OnRequestLoginDraneMexWithPackageNameSuccess(string jsonText)
    {
        // The text is parsed into a string dictionary; for example userId "42" and token "t1"
        // reach the delegate as ("42", "t1").
        try
        {
            //Parse json result
               Dictionary<string, string> jsonData = JsonUtil.DeserializeJsonToStringDataDict(jsonText);

      
                // A null parse result skips the callback, and the success delegate stays
                // registered for a later result.
                if (jsonData != null)
                {
                   // Both keys must be present; the Dictionary indexer throws KeyNotFoundException
                   // for a missing one.
                   string userId  = jsonData["userId"];
                   string token  = jsonData["token"];
                    //Call from java
                    if (onRequestLoginDraneMexWithPackageNameSuccess_delegateObject != null)
                    {
                        onRequestLoginDraneMexWithPackageNameSuccess_delegateObject(userId, token);
                        // Cleared after the call so a repeated result cannot reach the same
                        // delegate twice; the failure delegate of this request stays set.
                        onRequestLoginDraneMexWithPackageNameSuccess_delegateObject = null;
                    }
                }
                else
                {
                //JSON exception
             
                }

        }
        catch (UnityException ex)
        {
        }
    }

    /// <summary>
    /// Passes the message through unchanged and clears only the failure delegate; the success
    /// delegate from the same request remains until replaced.
    /// </summary>
    void OnRequestLoginDraneMexWithPackageNameFailure(string message)
    {
        //Call from java
        if (onRequestLoginDraneMexWithPackageNameFailure_delegateObject != null)
        {
            onRequestLoginDraneMexWithPackageNameFailure_delegateObject(message);
            onRequestLoginDraneMexWithPackageNameFailure_delegateObject = null;
        }
    }



    //============Auto Login=======================

    void OnRequestReceiveSuccess(string jsonText)
    {
        try
        {
            //Parse json result
            Dictionary<string, string> jsonData = JsonUtil.DeserializeJsonToStringDataDict(jsonText);

        

            // Same rule as login: a null parse leaves the delegate in place.
            if (jsonData != null)
            {
                // userId and token are read the same way as in the login handler, so the same two
                // keys are required.
                string userId = jsonData["userId"];
                string token = jsonData["token"];
                //Call from java
                if (onRequestReceiveSuccessCallback_delegateObject != null)
                {
                    onRequestReceiveSuccessCallback_delegateObject(userId, token);
                    // Clearing here means a second receive result is dropped unless
                    // GetReceiveParameterWithIntent runs again.
                    onRequestReceiveSuccessCallback_delegateObject = null;
                }
            }
            else
            {
                //JSON exception
            }

        }
        catch (UnityException ex)
        {
        }
    }

    /// <summary>
    /// Invokes the delegate only when it is set, then clears it.
    /// </summary>
    void OnRequestReceiveFailure(string message)
    {
        //Call from java
        if (onRequestReceiveFailureCallback_delegateObject != null)
        {
            onRequestReceiveFailureCallback_delegateObject(message);
            onRequestReceiveFailureCallback_delegateObject = null;
        }

    }

    //============Logout=======================

    void OnRequestLogoutDraneMexSuccess(string message)
    {
        //Call from java
        if (onRequestLogoutDraneMexSuccessCallback_delegateObjec != null)
        {
            // The message is forwarded as received; the failure delegate is not touched here.
            onRequestLogoutDraneMexSuccessCallback_delegateObjec(message);
            onRequestLogoutDraneMexSuccessCallback_delegateObjec = null;
        }

    }

    void OnRequestLogoutDraneMexFailure(string message)
    {
        //Call from java
        if (onRequestLogoutDraneMexFailureCallback_delegateObjec != null)
        {
            // Clears only the failure delegate; the logout success delegate stays set.
            onRequestLogoutDraneMexFailureCallback_delegateObjec(message);
            onRequestLogoutDraneMexFailureCallback_delegateObjec = null;
        }

    }

    //============Bind Account=======================

    void OnRequestBindAccountSuccess(string jsonText)
    {
        // Uses the same parse and key lookup as the login handler, so the result must carry userId
        // and token.
        try
        {
            //Parse json result
            Dictionary<string, string> jsonData = JsonUtil.DeserializeJsonToStringDataDict(jsonText);


            if (jsonData != null)
            {
                string userId = jsonData["userId"];
                string token = jsonData["token"];
                //Call from java
                if (onRequestBindAccountSuccessCallback_delegateObject != null)
                {
                    // Fires once, then clears only the success field; the bind failure delegate
                    // stays registered.
                    onRequestBindAccountSuccessCallback_delegateObject(userId, token);
                    onRequestBindAccountSuccessCallback_delegateObject = null;
                }
            }
            else
            {
                //JSON exception

            }

        }
        catch (UnityException ex)
        {
        }
    }

    void OnRequestBindAccountFailure(string message)
    {
        //Call from java
        if (onRequestBindAccountFailureCallback_delegateObject != null)
        {
            // Message is passed through without parsing.
            onRequestBindAccountFailureCallback_delegateObject(message);
            onRequestBindAccountFailureCallback_delegateObject = null;
        }
    }

    //============Payment=======================

    public static void _initWalletPayment(string merchantCode, string merchantKey)
    {
        Debug.Log("Unity ==> _initWalletPayment: ");
        // Code then key, in that order, for Java initWalletPayment.
        CurrentActivity.CallStatic("initWalletPayment", new object[] { merchantCode, merchantKey });

    }

    public static void _initPayment(string merchantCode, string merchantKey)
    {
        Debug.Log("Unity ==> _initPayment: ");
        CurrentActivity.CallStatic("initPayment", new object[] { merchantCode, merchantKey });

    }

    public static void _initPaymentAndWalletPayment(string paymentMerchantCode, string paymentMerchantKey, string walletMerchantCode, string walletMerchantKey)
    {
        Debug.Log("Unity ==> _initPaymentAndWalletPayment: ");
        // Four strings in one array; swapping the payment and wallet pairs would send each key to
        // the other service.
        CurrentActivity.CallStatic("initPaymentAndWalletPayment", new object[] { paymentMerchantCode, paymentMerchantKey, walletMerchantCode, walletMerchantKey });

    }

    public static void _requestWebTopup(PPSConstants.WebTopUpMode mode)
    {
        Debug.Log("Unity ==> _requestWebTopup: ");
        // The enum value is boxed into the argument array as is, without conversion to int.
        CurrentActivity.CallStatic("requestWebTopup", new object[] { mode });
    }

    public static void _requestWalletPayment(string transactionId, string customerId, string itemName, string itemAmount, string itemCurrency)
    {
        Debug.Log("Unity ==> _requestWalletPayment: ");
        // Five strings in the fixed order transactionId, customerId, itemName, itemAmount,
        // itemCurrency.
        CurrentActivity.CallStatic("requestWalletPayment", new object[] { transactionId, customerId, itemName, itemAmount, itemCurrency });
    }

    public static void _requestPayment(string transactionId, string customerId)
    {
        Debug.Log("Unity ==> _requestPayment: ");
        CurrentActivity.CallStatic("requestPayment", new object[] { transactionId, customerId});
    }

    void OnRequestWebTopupSuccess(string message)
    {
        //Call from java
        if (onRequestWebTopupSuccessCallBack_delegateObject != null)
        {
            // The string is forwarded as is, then the delegate is cleared so the next top-up must
            // register again.
            onRequestWebTopupSuccessCallBack_delegateObject(message);
            onRequestWebTopupSuccessCallBack_delegateObject = null;
        }

    }

    void OnRequestWebTopupFailure(string message)
    {
        //Call from java
        if (onRequestWebTopupFailureCallBack_delegateObject != null)
        {
            onRequestWebTopupFailureCallBack_delegateObject(message);
            onRequestWebTopupFailureCallBack_delegateObject = null;
        }

    }

    void OnRequestWalletPaymentSuccess(string token)
    {
        //Call from java
        if (onRequestWalletPaymentSuccessCallBack_delegateObject != null)
        {
            // The single string is passed on unparsed as the token.
            onRequestWalletPaymentSuccessCallBack_delegateObject(token);
            onRequestWalletPaymentSuccessCallBack_delegateObject = null;
        }

    }

    void OnRequestWalletPaymentFAILURE(string message)
    {
        //Call from java
        if (onRequestWalletPaymentFailureCallBack_delegateObject != null)
        {
            // Clears only the wallet failure delegate; the success one stays set.
            onRequestWalletPaymentFailureCallBack_delegateObject(message);
            onRequestWalletPaymentFailureCallBack_delegateObject = null;
        }

    }

    void OnRequestPaymentSuccess(string token)
    {
        //Call from java
        if (onRequestPaymentSuccessCallBack_delegateObject != null)
        {
            // Same one-shot pattern as the wallet payment handler.
            onRequestPaymentSuccessCallBack_delegateObject(token);
            onRequestPaymentSuccessCallBack_delegateObject = null;
        }

    }

    void OnRequestPaymentFailure(string message)
    {
        //Call from java
        if (onRequestPaymentFailureCallBack_delegateObject != null)
        {
            onRequestPaymentFailureCallBack_delegateObject(message);
            onRequestPaymentFailureCallBack_delegateObject = null;
        }

    }

    //============Delegate=======================

    public delegate void OnRequestLoginDraneMexWithPackageNameSuccessCallback(string userID, string token);
    public delegate void OnRequestLoginDraneMexWithPackageNameFailureCallback(string messag);

    /// <summary>
    /// Receive delegates have the same shapes as the login ones: userID and token on success, one
    /// message on failure.
    /// </summary>
    public delegate void OnRequestReceiveSuccessCallback(string userID, string token);
    public delegate void OnRequestReceiveFailureCallback(string messag);

    public delegate void OnRequestLogoutDraneMexSuccessCallback(string message);
    public delegate void OnRequestLogoutDraneMexFailureCallback(string message);

    /// <summary>
    /// Bind success carries the userId and token read from the parsed JSON, in that order.
    /// </summary>
    public delegate void OnRequestBindAccountSuccessCallback(string userID, string token);
    public delegate void OnRequestBindAccountFailureCallback(string umessage);

    //============Payment======================
   
    public delegate void OnRequestWebTopupSuccessCallBack(string message);
    public delegate void OnRequestWebTopupFailureCallBack(string message);
    /// <summary>
    /// The payment success delegates take one string, which the handlers pass through without
    /// parsing.
    /// </summary>
    public delegate void OnRequestWalletPaymentSuccessCallBack(string token);
    public delegate void OnRequestWalletPaymentFailureCallBack(string message);
    public delegate void OnRequestPaymentSuccessCallBack(string token);
    public delegate void OnRequestPaymentFailureCallBack(string message);
}
