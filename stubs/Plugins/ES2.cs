// Stand-in for Easy Save 2: values kept as JSON, one `tag<TAB>value` a line, in a text file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ES2Settings
{
	public enum SaveLocation { File, PlayerPrefs, Memory }
}

public class ES2GlobalSettings
{
	/// <summary>
	/// Save, Load and Exists in this stub never read this setting and always use a file; Easy Save
	/// 2 uses it for identifiers that name no location.
	/// </summary>
	public static ES2Settings.SaveLocation defaultSaveLocation = ES2Settings.SaveLocation.File;
}

// identifier: "file?tag=name", or a plain "name" kept in "default.txt". The file is read again at every call.
public static class ES2
{
	public static void Save<T>(T value, string identifier)
	{
		string tag;
		string path = PathOf(identifier, out tag);
		Dictionary<string, string> values = Read(path);
		values[tag] = JsonSerializer.Serialize(value);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in values)
			lines.Add(pair.Key + "\t" + pair.Value);
		File.WriteAllLines(path, lines);
	}

	public static T Load<T>(string identifier)
	{
		string tag;
		string json;
		if (!Read(PathOf(identifier, out tag)).TryGetValue(tag, out json))
			return default(T);
		return JsonSerializer.Deserialize<T>(json);
	}

	public static bool Exists(string identifier)
	{
		string tag;
		return Read(PathOf(identifier, out tag)).ContainsKey(tag);
	}

	static string PathOf(string identifier, out string tag)
	{
		string file = "default.txt";
		tag = identifier;
		int at = identifier.IndexOf("?tag=");
		if (at >= 0)
		{
			file = identifier.Substring(0, at);
			tag = identifier.Substring(at + 5);
		}
		return Path.Combine(Application.persistentDataPath, file);
	}

	static Dictionary<string, string> Read(string path)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		return values;
	}
}
