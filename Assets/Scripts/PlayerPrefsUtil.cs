/*
 * Static wrappers over Unity's PlayerPrefs that add booleans, stored as the ints 1 and 0.
 */
using UnityEngine;

public static class PlayerPrefsUtil
{
	public static bool GetBool(string key, bool defaultValue = false)
	{
		// Only a stored 1 reads as true, so any other stored int, such as 2, reads false. A
		// missing key yields the default as 1 or 0.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void Commit()
	{
		// The setters change PlayerPrefs in memory, and Save writes them to disk.
		PlayerPrefs.Save();
	}
}
