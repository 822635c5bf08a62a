// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in one text file written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>File (UNITY_PLAYERPREFS, default ~/.unity_playerprefs): one "type key value" line a key, tab separated, escaped.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
					Load();
				return _values;
			}
		}

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity_playerprefs");
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Values reach the file only through this call, whereas Unity also writes PlayerPrefs to
		/// disk when the application quits.
		/// </summary>
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		/// <summary>(Re)reads the file; no file is no keys.</summary>
		internal static void Load()
		{
			_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3)
					continue;
				string value = Unescape(part[2]);
				_values[Unescape(part[1])] = part[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
					: part[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture)
					: (object)value;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
