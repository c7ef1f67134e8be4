// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): typed key/value store in memory, written to EngineLoop.PrefsPath on Save and quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Data = new Dictionary<string, object>();

		public static void SetInt(string key, int value) => s_Data[key] = value;
		public static void SetFloat(string key, float value) => s_Data[key] = value;
		public static void SetString(string key, string value) => s_Data[key] = value ?? "";
		// A key stored under another type reads as the default.
		public static int GetInt(string key, int defaultValue = 0) => s_Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => s_Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => s_Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => s_Data.ContainsKey(key);
		public static void DeleteKey(string key) => s_Data.Remove(key);
		public static void DeleteAll() => s_Data.Clear();

		// One line per key: type letter, key and value, tab separated, with \ escapes.
		public static void Save()
		{
			string path = EngineLoop.PrefsPath;
			// With no PrefsPath, Save writes nothing, so values last only as long as the process.
			// Unity always stores them in its own per-platform location.
			if (path == null) return;
			var sb = new StringBuilder();
			foreach (var kv in s_Data)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		// The file replaces what is in memory.
		internal static void LoadFile(string path)
		{
			if (path == null || !File.Exists(path)) return;
			s_Data.Clear();
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unesc(p[1]), v = Unesc(p[2]);
				if (p[0] == "i") s_Data[k] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_Data[k] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_Data[k] = v;
			}
		}

		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unesc(string s)
		{
			var sb = new StringBuilder();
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
