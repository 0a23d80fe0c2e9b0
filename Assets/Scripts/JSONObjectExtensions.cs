using System.Collections.Generic;
using System.Globalization;

public static class JSONObjectExtensions
{
	// A missing field (null) or JSON null reads as 0 / false / empty; numbers written as strings are parsed.
	public static int GetAsInteger(this JSONObject json)
	{
		if (json == null) return 0;
		switch (json.type)
		{
			case JSONObject.Type.NUMBER: return json.i;
			case JSONObject.Type.BOOL: return json.b ? 1 : 0;
			case JSONObject.Type.STRING:
				double value;
				// Numeric strings are parsed with the invariant culture and truncated toward zero:
				// "3.7" gives 3.
				return double.TryParse(json.str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
			default: return 0;
		}
	}

	public static int GetInteger(this JSONObject json)
	{
		return json.GetAsInteger();
	}

	public static float GetAsFloat(this JSONObject json)
	{
		if (json == null) return 0f;
		switch (json.type)
		{
			case JSONObject.Type.NUMBER: return json.n;
			case JSONObject.Type.BOOL: return json.b ? 1f : 0f;
			case JSONObject.Type.STRING:
				float value;
				return float.TryParse(json.str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
			default: return 0f;
		}
	}

	public static bool GetAsBool(this JSONObject json)
	{
		if (json == null) return false;
		switch (json.type)
		{
			case JSONObject.Type.BOOL: return json.b;
			case JSONObject.Type.NUMBER: return json.n != 0f;
			// Only "1" and "true" (in any case) read as true; "yes" or "0" read as false.
			case JSONObject.Type.STRING: return json.str == "1" || json.str.ToLowerInvariant() == "true";
			default: return false;
		}
	}

	// safetyParse: a missing field or JSON null gives string.Empty instead of null.
	public static string GetAsString(this JSONObject json, bool safetyParse = true)
	{
		if (json == null || json.IsNull) return safetyParse ? string.Empty : null;
		switch (json.type)
		{
			case JSONObject.Type.STRING: return json.str;
			// Invariant culture keeps the dot as the separator: 1.5 gives "1.5" on any device
			// locale.
			case JSONObject.Type.NUMBER: return json.d.ToString(CultureInfo.InvariantCulture);
			case JSONObject.Type.BOOL: return json.b ? "true" : "false";
			// Objects and arrays come back as their JSON text.
			default: return json.ToString();
		}
	}

	public static string GetString(this JSONObject json, bool safetyParse = true)
	{
		return json.GetAsString(safetyParse);
	}

	// The first letter of a one-letter code ("u", "d", ...); '\0' when missing.
	public static char GetChar(this JSONObject json)
	{
		string value = json.GetAsString();
		return value.Length > 0 ? value[0] : '\0';
	}

	// The items of an array (or the values of an object); empty when the field is missing.
	public static List<JSONObject> GetJsonObjectList(this JSONObject json)
	{
		return json == null || json.list == null ? new List<JSONObject>() : json.list;
	}

	public static void SetAsEmptyList(this JSONObject json)
	{
		json.Clear();
		// The type is set after Clear, so the object ends up as an empty array.
		json.type = JSONObject.Type.ARRAY;
		json.list = new List<JSONObject>();
	}
}
