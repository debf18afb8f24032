// Stand-in for the Unity engine: PlayerPrefs, kept in a text file (one key=type:value a line), saved on each Set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        // prefsFile, else the file named by the environment variable PLAYERPREFS, else one in the home directory.
        internal static void Load(string prefsFile)
        {
            file = prefsFile ?? Environment.GetEnvironmentVariable("PLAYERPREFS");
            if (string.IsNullOrEmpty(file))
                file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".xiaochu-playerprefs");
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.Length < eq + 3 || line[eq + 2] != ':') continue;
                string key = Unescape(line.Substring(0, eq));
                string v = line.Substring(eq + 3);
                switch (line[eq + 1])
                {
                    case 'i': values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case 'f': values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                    default: values[key] = Unescape(v); break;
                }
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return b.ToString();
        }

        /// <summary>
        /// Rewrites the whole file from the dictionary on every call. In Unity, Save is public and
        /// prefs are also written on quit; here it is private, so callers can neither flush nor put
        /// off a write.
        /// </summary>
        static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                b.Append(Escape(kv.Key)).Append('=');
                if (kv.Value is int) b.Append("i:").Append(((int)kv.Value).ToString(CultureInfo.InvariantCulture));
                else if (kv.Value is float) b.Append("f:").Append(((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
                else b.Append("s:").Append(Escape((string)kv.Value));
                b.Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, b.ToString(), new UTF8Encoding(false));
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }

        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
    }
}
