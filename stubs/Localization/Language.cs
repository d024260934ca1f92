// Stand-in for the localization package (Language, LanguageCode): string tables Resources/Localization/<CODE>.json, English at start.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// AR sits in the right-to-left range (5..9) that ArabicAlignment reads.
public enum LanguageCode { EN = 0, AR = 5 }

public static class Language
{
	private static LanguageCode current = LanguageCode.EN;
	private static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

	public static string Get(string key)
	{
		if (key == null) return string.Empty;
		string text;
		return Table(current).TryGetValue(key, out text) ? text : key;
	}

	// range and context are text-shaping hints for right-to-left scripts; the texts are kept as written.
	public static string Get(string key, float range, bool context)
	{
		return Get(key);
	}

	public static LanguageCode CurrentLanguage()
	{
		return current;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		current = code;
	}

	private static Dictionary<string, string> Table(LanguageCode code)
	{
		Dictionary<string, string> table;
		if (tables.TryGetValue(code, out table)) return table;
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", code + ".json");
		if (File.Exists(path))
			table = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
		else
			Debug.LogWarning("Language: no string table " + path);
		tables[code] = table = table ?? new Dictionary<string, string>();
		return table;
	}
}
