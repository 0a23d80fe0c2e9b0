/*
 * Shared constants for the SDK: enums for login domain, error codes, login status and web top-up
 * mode, plus fixed error message texts.
 */
using UnityEngine;

public class PPSConstants 
{
	public enum DomainType
    {
        None = 0, 
        PlayID = 1,
        Facebook = 2,
        Line = 3,
        GooglePlus = 4,
        Guest = 5,
    }
		
	/// <summary>
	/// Codes are negative and grouped by hundreds: -1xx for an uninitialized SDK part, -3xx for
	/// internal errors or user cancel, -5xx for network.
	/// </summary>
	public enum ErrorCode
	{
		UninitializedSDKLogin = -101,
		UninitializedSDKWalletPayment = -102,
		UninitializedSDKPayment = -103,
		Exception = -300,//internal exception
        UserCancelled = -301,//user cancelled (e.g. press back, backwithout finish)
		NoInternetConnection = -500,//no internet connection
        TimeOut = -501,//http connect timeout
		HttpAbort = -502,//http is abort
    }

    public const string ErrorMessageInvalidJsonFormat = "Invalid Json Format";
    public const string ErrorMessageTimeOut = "Http Timeout";
    public const string ErrorMessageHttpAbort = "Http request is abort";

    public enum LoginStatus
    {
        Uninitialized = 0,
        LoggedIn = 1,
        LoggedOut = 2
    }

    /// <summary>
    /// Passed directly to DraneMexSDK.RequestWebTopup.
    /// </summary>
    public enum WebTopUpMode
    {
        WebBrowser = 0,
        WebView = 1
    }
}
