/// <summary>
/// Login payload: the constructor keeps the user ID and token, derives a nonce from the user ID
/// through API_Generator, and fills the device ID, model, OS and app version from the running
/// device.
/// </summary>
public class MemberLoginRequest
{
    public string userID;
    public string token;
    public string nonce;
    public string deviceID;
    public string deviceModel;
    public string osVersion;
    public string appVersion;

    public MemberLoginRequest(string userID, string token)
    {
        this.userID = userID;
        this.token = token;
        this.nonce = API_Generator.GenerateNonce(userID);
        this.deviceID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        this.deviceModel = UnityEngine.SystemInfo.deviceModel;
        this.osVersion = UnityEngine.SystemInfo.operatingSystem;
        this.appVersion = PGConstants.GetAppVersion();
    }
}
