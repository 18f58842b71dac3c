// Stand-in for Unity's PlayerPrefs: int and string values kept in memory and written, on every change, to
// a small file "PlayerPrefs.txt" under Application.persistentDataPath (read from there on first use).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Values reads the file once, on first use. Each change then rewrites the whole file as
	/// tab-separated lines of kind, escaped key and escaped value, and a line without exactly three
	/// fields is skipped on load.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Unescape(parts[1]);
							string value = Unescape(parts[2]);
							if (parts[0] == "i")
								values[key] = int.Parse(value, CultureInfo.InvariantCulture);
							else
								values[key] = value;
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; Write(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Write();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}

		static void Write()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string kind = pair.Value is int ? "i" : "s";
				string value = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
				text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					// A trailing lone backslash is kept, and any other escaped character stands
					// for itself.
					c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
