/// <summary>
/// Holds the parsed server status together with the client app version number and store URL from
/// the reply.
/// </summary>
public class ServerStatusData
{
    public ServerStatusType serverStatus;
    public int appVersion;
    public string storeUrl;

    public ServerStatusData (ServerStatusType serverStatus, int appVersion, string storeUrl)
    {
        this.serverStatus = serverStatus;
        this.appVersion = appVersion;
        this.storeUrl = storeUrl;
    }
}
