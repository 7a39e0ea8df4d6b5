/*
 * Each call goes straight to PlayerPrefs under the same key, and the protect argument is never
 * read; values are written to disk when Save calls PlayerPrefs.Save.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Storage over PlayerPrefs. The protect flag marks values the game wants protected; here
    /// every value is stored plainly, and an int[] as a comma-separated list in a string.
    /// </summary>
    public static class SavePrefs
    {
        public static void SetInt(string key, int value, bool protect = false)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue, bool protect = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetString(string key, string value, bool protect)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key, string defaultValue, bool protect)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static bool HasKey(string key, bool protect)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void Set(string key, int[] values, bool protect)
        {
            // For example {3, 0, 12} is stored as "3,0,12", and an empty array as an empty string.
            PlayerPrefs.SetString(key, string.Join(",", values));
        }

        public static int[] Get(string key, int[] defaultValue, bool protect)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }

            string data = PlayerPrefs.GetString(key);
            // Splitting an empty string would give one empty part that int.Parse can't read, so an
            // empty string stands for an empty array.
            if (data.Length == 0)
            {
                return new int[0];
            }

            // Every comma-separated part is parsed as an int; a stored string that is not such a
            // list makes int.Parse throw.
            return Array.ConvertAll(data.Split(','), int.Parse);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
