// Stand-in for NGUI (Localization): texts by key from the shipped table Resources/Localization (CSV: KEY,<language>,<language>...),
// the key itself where there is none; the language is kept in PlayerPrefs "Language".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages = new string[0];
	static string mLanguage;
	static int mIndex = -1;

	public static string[] knownLanguages { get { Load(); return languages; } }

	public static string language
	{
		get
		{
			if (mLanguage == null)
			{
				Load();
				Select(PlayerPrefs.GetString("Language", languages.Length > 0 ? languages[0] : "English"));
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			Load();
			Select(value);
			PlayerPrefs.SetString("Language", value);
			foreach (var root in Object.FindObjectsOfType<UIRoot>()) root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Select(string lang) { mLanguage = lang; mIndex = System.Array.IndexOf(languages, lang); }

	public static bool Exists(string key) { Load(); return table.ContainsKey(key); }

	public static string Get(string key)
	{
		if (key == null) return null;
		if (language == null) return key;
		return table.TryGetValue(key, out var vals) && mIndex >= 0 && mIndex < vals.Length && vals[mIndex] != "" ? vals[mIndex] : key;
	}

	static void Load()
	{
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;
		var rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
			if (rows[i].Count > 1 && rows[i][0] != "") table[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
	}

	// Rows of comma-separated fields; quoted fields may hold commas, new lines and doubled quotes; "\n" stands for a new line.
	static List<List<string>> ParseCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else field.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString().Replace("\\n", "\n")); field.Clear(); }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString().Replace("\\n", "\n")); field.Clear();
				rows.Add(row); row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString().Replace("\\n", "\n")); rows.Add(row); }
		return rows;
	}
}
