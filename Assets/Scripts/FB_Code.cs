// The Facebook requests' answers, in the codes of the API.
public class FB_Code : API_Code
{
	/// <summary>
	/// These sit beside the API_Code values. FacebookManager also answers FB_Code.SUCCESS.
	/// </summary>
	public const int NO_FRIENDS = 300;
	public const int CANCELLED = 301;
	public const int ERROR = 302;
}
