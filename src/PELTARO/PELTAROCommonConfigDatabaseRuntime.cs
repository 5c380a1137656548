/*
 * Serves read-only config values from a JSON resource named CommonConfig, shaped as category name
 * to key to value. The static constructor loads it once, on first use. The typed getters return
 * the caller's default when the resource was missing, when the key is absent, or when the stored
 * value has another type.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace PELTARO
{
    public static class PELTAROCommonConfigDatabaseRuntime
    {
        private static Dictionary<string, Dictionary<string, object>> RuntimeCommonConfig;
        /// <summary>
        /// When the asset is absent the dictionary stays null. Into object slots Json.NET reads
        /// plain JSON numbers as long or double, and strings and booleans keep their types.
        /// </summary>
        static PELTAROCommonConfigDatabaseRuntime()
        {
            if (RuntimeCommonConfig == null)
            {
                var textAsset = Resources.Load("CommonConfig") as TextAsset;
                if (textAsset == null)
                {
                    return;
                }
                var json = textAsset.text;
                RuntimeCommonConfig = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
            }
        }

        /// <summary>
        /// Throws when the category is absent. It also skips the null check, so it needs the
        /// resource to have loaded.
        /// </summary>
        public static Dictionary<string, object> GetDictionaryByCategory(string categoryName)
        {
            return RuntimeCommonConfig[categoryName];
        }

        #region Get value from Category    
        /// <summary>
        /// Like ContainCategory, this reads the dictionary without a null check; the typed getters
        /// test for null before they call it.
        /// </summary>
        public static bool ContainKey(string categoryName, string keyName)
        {
            if (RuntimeCommonConfig.ContainsKey(categoryName))
            {
                return RuntimeCommonConfig[categoryName].ContainsKey(keyName);
            }
            return false;
        }

        public static bool ContainCategory(string categoryName)
        {
            return RuntimeCommonConfig.ContainsKey(categoryName);
        }

        public static int GetInt(string categoryName, string keyName, int defaultValue)
        {
            if (RuntimeCommonConfig == null)
            {
                Debug.LogWarning("You have not specified current channel yet, please specify one if you are not mean to do so.");
                return defaultValue;
            }

            // Json.NET reads JSON integers as long, so long is accepted too; a value beyond the
            // int range makes Convert.ToInt32 throw OverflowException.
            if (ContainKey(categoryName, keyName))
            {
                var value = RuntimeCommonConfig[categoryName][keyName];
                if (value.GetType() == typeof(int) || value.GetType() == typeof(long))
                {
                    return System.Convert.ToInt32(value);
                }
            }

            return defaultValue;
        }

        public static double GetDouble(string categoryName, string keyName, double defaultValue)
        {
            if (RuntimeCommonConfig == null)
            {
                Debug.LogWarning("You have not specified current channel yet, please specify one if you are not mean to do so.");
                return defaultValue;
            }

            if (ContainKey(categoryName, keyName))
            {
                var value = RuntimeCommonConfig[categoryName][keyName];
                // Only an exact double passes: JSON 3 comes back as long and gives the default,
                // while 3.0 returns 3.
                if (value.GetType() == typeof(double))
                {
                    return (double)value;
                }
            }

            return defaultValue;
        }

        public static string GetString(string categoryName, string keyName, string defaultValue)
        {
            if (RuntimeCommonConfig == null)
            {
                Debug.LogWarning("You have not specified current channel yet, please specify one if you are not mean to do so.");
                return defaultValue;
            }

            if (ContainKey(categoryName, keyName))
            {
                var value = RuntimeCommonConfig[categoryName][keyName];
                if (value.GetType() == typeof(System.String))
                {
                    return (string)value;
                }
            }

            return defaultValue;
        }

        public static bool GetBoolean(string categoryName, string keyName, bool defaultValue)
        {
            if (RuntimeCommonConfig == null)
            {
                Debug.LogWarning("You have not specified current channel yet, please specify one if you are not mean to do so.");
                return defaultValue;
            }

            if (ContainKey(categoryName, keyName))
            {
                var value = RuntimeCommonConfig[categoryName][keyName];
                // The type must match exactly; the JSON text "true" is a string, so GetBoolean
                // returns the default for it.
                if (value.GetType() == typeof(bool))
                {
                    return (bool)value;
                }
            }
            return defaultValue;
        }
        #endregion

    }

}
