// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a plain text file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A store of ints kept in a text file (one "key TAB value" a line), loaded on first use and
    /// written on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The file of the store; a new path is loaded on the next use.</summary>
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, int> values;
        static string loadedPath;

        static Dictionary<string, int> Store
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
            return Store.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store[key] = value;
        }

        public static void DeleteAll()
        {
            Store.Clear();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Store)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(path, lines);
        }

        static void Load()
        {
            values = new Dictionary<string, int>();
            loadedPath = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2 && int.TryParse(parts[1], out int v))
                    values[parts[0]] = v;
            }
        }
    }
}
