// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/value prefs kept in a text file between runs
// (PLAYERPREFS_PATH, default PlayerPrefs.txt in the working folder; EngineLoop.PlayerPrefsPath from code). Every change is written at once.
// File format: a header line, then one line per key: I|F|S <tab> key <tab> value, with \\ \t \n \r escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private const string Header = "# PlayerPrefs (stand-in) v1";

		private class Entry
		{
			public char kind;
			public string value;
		}

		private static readonly object gate = new object();
		private static string path;
		private static Dictionary<string, Entry> entries;

		internal static string FilePath
		{
			get
			{
				lock (gate)
				{
					EnsureLoaded();
					return path;
				}
			}
		}

		internal static void SetFilePath(string newPath)
		{
			lock (gate)
			{
				path = string.IsNullOrEmpty(newPath) ? DefaultPath() : newPath;
				entries = null;
				EnsureLoaded();
			}
		}

		private static string DefaultPath()
		{
			string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			return string.IsNullOrEmpty(env) ? "PlayerPrefs.txt" : env;
		}

		private static void EnsureLoaded()
		{
			if (entries != null)
				return;
			if (path == null)
				path = DefaultPath();
			entries = new Dictionary<string, Entry>();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1)
					continue;
				Entry e = new Entry();
				e.kind = parts[0][0];
				e.value = Unescape(parts[2]);
				entries[Unescape(parts[1])] = e;
			}
		}

		private static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					switch (n)
					{
						case 't': sb.Append('\t'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						default: sb.Append(n); break;
					}
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private static void Write()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Header).Append('\n');
			foreach (KeyValuePair<string, Entry> kv in entries)
				sb.Append(kv.Value.kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
			string full = Path.GetFullPath(path);
			string dir = Path.GetDirectoryName(full);
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			string tmp = full + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, full, true);
		}

		private static void Set(string key, char kind, string value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			lock (gate)
			{
				EnsureLoaded();
				Entry e = new Entry();
				e.kind = kind;
				e.value = value ?? "";
				entries[key] = e;
				Write();
			}
		}

		private static bool TryGet(string key, char kind, out string value)
		{
			lock (gate)
			{
				EnsureLoaded();
				Entry e;
				if (key != null && entries.TryGetValue(key, out e) && e.kind == kind)
				{
					value = e.value;
					return true;
				}
				value = null;
				return false;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'I', value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int result;
			if (TryGet(key, 'I', out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'F', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float result;
			if (TryGet(key, 'F', out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void SetString(string key, string value)
		{
			Set(key, 'S', value);
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			if (TryGet(key, 'S', out v))
				return v;
			return defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				EnsureLoaded();
				return key != null && entries.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				EnsureLoaded();
				if (key != null && entries.Remove(key))
					Write();
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				EnsureLoaded();
				entries.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				EnsureLoaded();
				Write();
			}
		}
	}
}
