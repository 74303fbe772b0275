// Stand-in for NGUI's Localization: the current language and its strings, read from Resources/<language> ("key = value" lines).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	private static string s_language;
	private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();

	/// <summary>Setting it loads that language's file; a language with no file has no strings.</summary>
	public static string language
	{
		get { return s_language; }
		set
		{
			s_language = value;
			s_strings.Clear();
			TextAsset asset = Resources.Load<TextAsset>(value);
			if (asset == null) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int equals = line.IndexOf('=');
				if (equals > 0) s_strings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
			}
		}
	}

	/// <summary>The key's text in the current language, or the key itself when it has none, as NGUI does.</summary>
	public static string Get(string key)
	{
		string text;
		return key != null && s_strings.TryGetValue(key, out text) ? text : key;
	}
}
