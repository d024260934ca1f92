// Stand-in for Easy Save 2 (ES2): values and arrays saved under "file?tag=name" paths, kept as JSON in Application.persistentDataPath/<file>.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T value, string path)
	{
		Write(path, value == null ? JValue.CreateNull() : JToken.FromObject(value));
	}

	public static void Save<T>(T[] array, string path)
	{
		Write(path, array == null ? JValue.CreateNull() : JToken.FromObject(array));
	}

	public static T Load<T>(string path)
	{
		return Read(path).ToObject<T>();
	}

	public static T[] LoadArray<T>(string path)
	{
		return Read(path).ToObject<T[]>();
	}

	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JObject data = ReadFile(file);
		return data != null && data.ContainsKey(tag);
	}

	// "GeneralData.txt?tag=sfxOnTag" -> file "GeneralData.txt", tag "sfxOnTag"; no tag means the file's one value, tag "".
	private static void Split(string path, out string file, out string tag)
	{
		int questionMark = path.IndexOf('?');
		file = questionMark < 0 ? path : path.Substring(0, questionMark);
		tag = "";
		// Only the tag parameter is read; others such as encrypt or password are ignored here,
		// while Easy Save 2 applies them.
		if (questionMark >= 0)
			foreach (string part in path.Substring(questionMark + 1).Split('&'))
				if (part.StartsWith("tag=")) tag = part.Substring(4);
	}

	private static string FilePath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	private static JObject ReadFile(string file)
	{
		string full = FilePath(file);
		if (!File.Exists(full)) return null;
		string json = File.ReadAllText(full);
		return string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
	}

	private static JToken Read(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JObject data = ReadFile(file);
		if (data == null) throw new FileNotFoundException("ES2: no file " + file + " to load " + path);
		JToken token;
		if (!data.TryGetValue(tag, out token)) throw new ArgumentException("ES2: no tag '" + tag + "' in " + file);
		return token;
	}

	private static void Write(string path, JToken value)
	{
		string file, tag;
		Split(path, out file, out tag);
		Directory.CreateDirectory(Application.persistentDataPath);
		JObject data = ReadFile(file) ?? new JObject();
		data[tag] = value;
		string full = FilePath(file), tmp = full + ".tmp";
		File.WriteAllText(tmp, data.ToString(Formatting.Indented));
		File.Move(tmp, full, true);
	}
}
