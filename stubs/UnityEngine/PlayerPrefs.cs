// Stand-in for Unity's PlayerPrefs: kept in PlayerPrefs.txt in the working folder, a key and its
// value a line, so settings and unlocks outlive a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string _key, int _default = 0) => prefs.TryGetValue(_key, out string v) ? int.Parse(v) : _default;
        public static string GetString(string _key, string _default = "") => prefs.TryGetValue(_key, out string v) ? v : _default;
        public static void SetInt(string _key, int _value) => SetString(_key, _value.ToString());
        public static bool HasKey(string _key) => prefs.ContainsKey(_key);

        public static void SetString(string _key, string _value)
        {
            prefs[_key] = _value;
            Save();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
    }
}
