// Stand-in for the engine's PlayerPrefs: keys and values kept in a file in
// Application.persistentDataPath (one "key<TAB>kind<TAB>value" line each).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> _values;
        static string _loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = new Dictionary<string, KeyValuePair<char, string>>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split(new[] { '\t' }, 3);
                            if (parts.Length == 3) _values[parts[0]] = new KeyValuePair<char, string>(parts[1][0], parts[2].Replace("\\n", "\n"));
                        }
                    }
                }
                return _values;
            }
        }

        static void Set(string key, char kind, string value)
        {
            Values[key] = new KeyValuePair<char, string>(kind, value);
            // Every change rewrites the whole file at once; Unity keeps changes in memory and
            // writes them to disk on Save or when the application quits.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value.Key + "\t" + pair.Value.Value.Replace("\n", "\\n"));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            KeyValuePair<char, string> v;
            int result;
            if (Values.TryGetValue(key, out v) && v.Key == 'i' && int.TryParse(v.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
            return defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            KeyValuePair<char, string> v;
            if (Values.TryGetValue(key, out v) && v.Key == 's') return v.Value;
            return defaultValue;
        }
    }
}
