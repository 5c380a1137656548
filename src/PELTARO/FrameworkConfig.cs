/*
 * Gets the framework config JSON from the configure service and keeps the last one loaded in a
 * static field for GetFrameworkConfig. On the very first launch, Init waits for a server fetch. On
 * later launches it answers at once from the copy cached in PlayerPrefs by the previous launch's
 * fetch, and starts a background fetch to refill that cache. A parse failure is logged and becomes
 * a null config.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PELTARO;

namespace PELTARO
{
    public class FrameworkConfig
    {
        static Newtonsoft.Json.Linq.JObject _frameworkConfig = null;

        public static void Init(System.Action<JObject> callback)
        {
            ConfigureService.Init("https://portal.example/api/");

            // The marker key is set before fetching, so a launch whose fetch fails still counts as
            // the first one, and later launches take the cache path.
            if (!PlayerPrefs.HasKey("PELTARO.Framework.VeryFirstTime"))
            {
                PlayerPrefs.SetInt("PELTARO.Framework.VeryFirstTime", 1);
                _TryFetchFrameworkConfigFromServer(callback);
            }
            else
            {
                _FetchFrameworkConfigFromCache(callback);
            }
        }

        // 解析framework config数据
        static JObject _TryParseFrameworkConfig(string content)
        {
            JObject o = null;
            try
            {
                o = JObject.Parse(content);
            }
            catch (Exception e)
            {
                Debug.Log("Parse framework config data error!==>" + e.Message);
                return null;
            }
            return o;
        }

        // 从服务器尝试获取新的framework config
        static void _TryFetchFrameworkConfigFromServer(Action<JObject> callback)
        {
            ServiceHelper.Header h = ServiceHelper.GetHeaderInfo();
            // The channel comes from the current header, so ServiceHelper.Init must have built it
            // first for a channel other than "default" to be sent.
            ConfigureService.GetConfigData(ConfigureEnum.FrameworkConfig,
                h.channelversion,
                delegate (string result, string content) {
                    if (result == "OK" && !string.IsNullOrEmpty(content))
                    {
                        JObject obj = _TryParseFrameworkConfig(content);
                        if (obj != null)
                        {
                            // Only content that parses is cached; the next cache fetch reads it
                            // back and then removes it.
                            PlayerPrefs.SetString("PELTARO.FrameworkConfig.NewCache", content);
                        }
                        Debug.Log("FrameworkConfig new cache:" + content);
                        // With no callback, as in the background refresh, the static config is
                        // left as it is and only the cache changes.
                        if (callback != null)
                        {
                            _frameworkConfig = obj;
                            callback(obj);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            Debug.Log("FrameworkConfig error:" + result);
                            _frameworkConfig = null;
                            callback(null);
                        }
                    }
                });
        }

        // 从本地缓存获取framework config
        static void _FetchFrameworkConfigFromCache(Action<JObject> callback)
        {
            if (PlayerPrefs.HasKey("PELTARO.FrameworkConfig.NewCache"))
            {
                _frameworkConfig = _TryParseFrameworkConfig(PlayerPrefs.GetString("PELTARO.FrameworkConfig.NewCache"));
                // The cache is used up here: if the background fetch below fails, the next launch
                // finds no cache and reports null.
                PlayerPrefs.DeleteKey("PELTARO.FrameworkConfig.NewCache");
            }
            else
            {
                _frameworkConfig = null;
            }

            if (_frameworkConfig != null)
            {
                Messenger.SendSignal("PELTARO_FrameworkConfig", "PELTARO_Support", _frameworkConfig.ToString());
            }

            _TryFetchFrameworkConfigFromServer(null);
            if (callback != null)
            {
                callback(_frameworkConfig);
            }
        }

        public static void FetchFrameworkConfig(Action<JObject> callback=null)
        {
            _FetchFrameworkConfigFromCache(callback);
        }

        public static JObject GetFrameworkConfig()
        {
            return _frameworkConfig;
        }
    }
}
