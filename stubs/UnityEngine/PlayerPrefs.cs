// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a plain text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A store of ints, floats and strings kept in a text file (one "type TAB key TAB value" a line),
    /// loaded on first use and written on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The file of the store; a new path is loaded on the next use.</summary>
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, object> values;
        static string loadedPath;

        static Dictionary<string, object> Store
        {
            get
            {
                if (values == null || loadedPath != path)
                    Load();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Store.Clear();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Store)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(path, text.ToString());
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            loadedPath = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "int")
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    values[key] = value;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    result.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
