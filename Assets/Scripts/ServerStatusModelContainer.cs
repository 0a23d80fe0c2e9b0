/// <summary>
/// Singleton that stores one ServerStatusData value with a public getter and setter.
/// </summary>
public class ServerStatusModelContainer : Singleton<ServerStatusModelContainer> {
	public ServerStatusData serverStatusData { get; set; }
}
