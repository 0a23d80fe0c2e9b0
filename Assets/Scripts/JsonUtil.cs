using System.Collections.Generic;
using Newtonsoft.Json;

namespace PPS.Util
{
	public static class JsonUtil
	{
		// A flat JSON object as text values; null if the text is not one.
		public static Dictionary<string, string> DeserializeJsonToStringDataDict(string jsonText)
		{
			// Malformed text makes JsonConvert throw a JsonException, and callers get null
			// instead.
			try
			{
				return JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonText);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
