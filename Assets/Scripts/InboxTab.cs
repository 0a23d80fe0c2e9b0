/// <summary>
/// The tabs of the inbox, plus None.
/// </summary>
public enum InboxTab
{
	None,
	Gift,
	Mail,
	News
}
