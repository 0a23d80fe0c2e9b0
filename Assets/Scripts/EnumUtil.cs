/*
 * Helpers that convert between enums, their numbers and their names, list an enum's values and
 * pick one at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class EnumUtil
{
	public static T ConvertToEnum<T>(int value)
	{
		// Enum.ToObject accepts numbers that match no named member, so any int gets through.
		return (T)Enum.ToObject(typeof(T), value);
	}

	public static T ConvertToEnum<T>(string name)
	{
		// Case is ignored, and an unknown name throws.
		return (T)Enum.Parse(typeof(T), name, true);
	}

	// The enum value's number as text, e.g. a JSON key.
	public static string GetIntToString(Enum value)
	{
		return Convert.ToInt32(value).ToString();
	}

	public static List<T> GetListOfEnum<T>()
	{
		return Enum.GetValues(typeof(T)).Cast<T>().ToList();
	}

	public static T GetRandom<T>()
	{
		List<T> values = GetListOfEnum<T>();
		// Range over ints excludes its upper bound, so every member can be drawn.
		return values[UnityEngine.Random.Range(0, values.Count)];
	}
}
