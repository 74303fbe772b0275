// Stand-in for UnityEngine.PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keys live in a dictionary read on first use from a tab-separated file of kind, escaped key
	/// and escaped value. Nothing reaches disk until Save writes the whole dictionary back.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_prefs;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// <summary>Read from the file on first use, so a second start finds what the first one saved.</summary>
		private static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs != null) return s_prefs;
				s_prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_prefs;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string value = Uri.UnescapeDataString(parts[2]);
					s_prefs[Uri.UnescapeDataString(parts[1])] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
						: parts[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : value;
				}
				return s_prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static void SetInt(string key, int value) { Prefs[key] = value; }

		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

		public static void SetFloat(string key, float value) { Prefs[key] = value; }

		public static void DeleteKey(string key) { Prefs.Remove(key); }

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Prefs)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, text.ToString());
		}

		/// <summary>Forgets what was not saved; with purge, the file too.</summary>
		internal static void Forget(bool purge)
		{
			s_prefs = null;
			if (purge && File.Exists(FilePath)) File.Delete(FilePath);
		}
	}
}
