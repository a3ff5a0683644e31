// Stand-in for Unity's UnityEngine.PlayerPrefs: int and float values kept in a file
// (playerprefs.txt) in the folder named by the environment variable PLAYERPREFS_DIR (default: a folder
// under the temp dir). Written on every change, read back by Host.Reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only int and float values are kept here, while Unity also stores strings through SetString
    /// and GetString.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    HostLoad();
                }
                return s_Values;
            }
        }

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs");
                }
                return Path.Combine(dir, "playerprefs.txt");
            }
        }

        // File format: one entry a line, "i|f <tab> key <tab> value".
        internal static void HostLoad()
        {
            s_Values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                if (parts[0] == "i")
                {
                    s_Values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    s_Values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string text = kv.Value is float
                    ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : ((int)kv.Value).ToString(CultureInfo.InvariantCulture);
                sb.Append(kv.Value is int ? "i" : "f").Append('\t').Append(kv.Key).Append('\t').Append(text).Append('\n');
            }
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once, unlike Unity, which holds changes in
            // memory until Save is called or the application quits normally.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
