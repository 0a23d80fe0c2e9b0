/*
 * Extension helpers for null checks that also catch destroyed engine objects, for numbers with
 * thousands separators, and for unescaping text.
 */
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Extensions
{
	// Null, or a destroyed engine object.
	public static bool IsNull(this object obj)
	{
		// A destroyed Unity object equals null only through UnityEngine.Object's own == operator,
		// so the cast is needed.
		return obj == null || (obj is UnityEngine.Object && (UnityEngine.Object)obj == null);
	}

	public static bool IsNotNull(this object obj)
	{
		return !obj.IsNull();
	}

	// 1234567 -> "1,234,567"
	public static string ToCurrency(this int value)
	{
		return value.ToString("#,0");
	}

	public static string ToCurrency(this ObscuredInt value)
	{
		return ((int)value).ToString("#,0");
	}

	public static string ToCurrency(this float value)
	{
		// The format rounds to a whole number in the current culture; for example, 1234.6 becomes
		// 1,235.
		return value.ToString("#,0");
	}

	// "2017\/01\/02" -> "2017/01/02"
	public static string UnEscapeString(this string value)
	{
		return Regex.Unescape(value);
	}
}
