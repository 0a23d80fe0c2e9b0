/// <summary>
/// Response codes for server calls, with checks on them. CodeIsSuccess accepts the whole 200–299
/// range, such as 201, while CodeIsNormalSuccess accepts only 200. Subclasses add method-specific
/// codes.
/// </summary>
public class API_Code
{
	public const int SUCCESS = 200;
	public const int FORM_VALIDATION_FAILED = 400;
	public const int INVALID_AUTH_TOKEN = 401;
	public const int EXPIRED_TOKEN = 402;
	public const int METHOD_NOT_FOUND = 404;
	public const int SERVER_ERROR = 500;

	// 2xx: success, a method may mark a variant of it (e.g. 201, 202)
	public static bool CodeIsSuccess(int code)
	{
		return code >= 200 && code < 300;
	}

	public static bool CodeIsNormalSuccess(int code)
	{
		return code == SUCCESS;
	}

	public static bool CodeIsInvalidAuthToken(int code)
	{
		return code == INVALID_AUTH_TOKEN;
	}

	public static bool CodeIsExpiredToken(int code)
	{
		return code == EXPIRED_TOKEN;
	}
}
