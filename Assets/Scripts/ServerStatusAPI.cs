/*
 * Requests server status for this device's OS type, sent as an integer, and passes the result to
 * the caller's callback.
 */
using RSG;

public class ServerStatusAPI : MonoSingleton<ServerStatusAPI>
{
    public void Data (ServerStatusMethodData.DataCallback callback)
    {
        OsType type = PGConstants.GetOsType ();
        ServerStatusDataRequest serverStatusDataRequest = new ServerStatusDataRequest ((int)type);
        new ServerStatusMethodData { monoBehaviour = this }.GetData (callback, serverStatusDataRequest);
    }
}
