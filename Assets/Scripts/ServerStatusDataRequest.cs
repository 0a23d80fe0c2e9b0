/// <summary>
/// Carries the integer OS type sent with a server status request.
/// </summary>
public class ServerStatusDataRequest
{
    public int osType{ get; private set; }

    public ServerStatusDataRequest (int osType)
    {
        this.osType = osType;
    }
}
