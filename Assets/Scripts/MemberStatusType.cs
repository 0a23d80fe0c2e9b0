/// <summary>
/// A member's standing: normal, or banned for a time or for good.
/// </summary>
public enum MemberStatusType
{
	Normal = 0,
	TemporaryBan = 1,
	PermanentBan = 2
}
