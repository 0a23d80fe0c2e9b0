/// <summary>
/// Anything other than Online shows the server message strip.
/// </summary>
public enum ServerStatusType
{
	Online = 0,
	Maintenance = 1,
	StaffOnly = 2
}
