// Stand-in for Unity's UnityEngine.PlayerPrefs (engine stand-in, see README): kept in memory for the run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            s_Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
        }

        public static void Save()
        {
        }
    }
}
