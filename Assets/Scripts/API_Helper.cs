/// <summary>
/// Thin wrappers for the success-code check and the answer's "result" field.
/// </summary>
public static class API_Helper
{
	public static bool CodeIsSuccess(int code)
	{
		return API_Code.CodeIsSuccess(code);
	}

	public static JSONObject GetResult(JSONObject json)
	{
		return json["result"];
	}
}
