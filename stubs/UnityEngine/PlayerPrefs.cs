// Stand-in for Unity's PlayerPrefs, kept in a plain text file: one "key<TAB>value" a line, with
// backslash, tab, newline and carriage return written as \\ \t \n \r. By default the file is
// <local application data>/UnityEngineStandIn/PlayerPrefs.txt (on Linux:
// ~/.local/share/UnityEngineStandIn/PlayerPrefs.txt); the host may point Engine.PrefsPath elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string s_strPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityEngineStandIn"), "PlayerPrefs.txt");
		static Dictionary<string, string> s_dicPrefs;

		internal static void Unload()
		{
			s_dicPrefs = null;
		}

		static Dictionary<string, string> Prefs()
		{
			if (s_dicPrefs != null)
				return s_dicPrefs;

			s_dicPrefs = new Dictionary<string, string>();
			if (File.Exists(s_strPath))
			{
				foreach (string strLine in File.ReadAllLines(s_strPath, Encoding.UTF8))
				{
					int nTab = strLine.IndexOf('\t');
					if (nTab >= 0)
						s_dicPrefs[Unescape(strLine.Substring(0, nTab))] = Unescape(strLine.Substring(nTab + 1));
				}
			}
			return s_dicPrefs;
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in s_dicPrefs)
				lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
			string strDir = Path.GetDirectoryName(Path.GetFullPath(s_strPath));
			Directory.CreateDirectory(strDir);
			File.WriteAllLines(s_strPath, lines, new UTF8Encoding(false));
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

		public static bool HasKey(string key)
		{
			return Prefs().ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			return Prefs().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Prefs()[key] = value;
			// Rewrites the whole file on every change; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting, and this stub has no public Save.
			Save();
		}

		public static void DeleteKey(string key)
		{
			if (Prefs().Remove(key))
				Save();
		}
	}
}
