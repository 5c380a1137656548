/*
 * Fetches remote configuration in two HTTP stages: first a metadata list that maps each version of
 * a config type to a download URL, then the document at the chosen version's URL. Init sets the
 * base URL and resets the cache. On a cache miss GetConfigData fills the cache through
 * _GetConfigureMeta, then hands off to _FetchConfigData. Results reach callbacks as a status
 * string, "OK" or "Failed", plus a payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace PELTARO
{
    /// <summary>
    /// One entry of the metadata list: the version key and the URL its document is downloaded from.
    /// </summary>
    public class ConfigureMeta
    {
        public string version;
        public string url;
    }

    public class ConfigureService
    {
        /// <summary>
        /// Maps a config type name to the path appended to the base URL; names not listed here fall
        /// back to generalconfig.
        /// </summary>
        private static Dictionary<string, string> _urlrouter = new Dictionary<string, string>(){
            {ConfigureEnum.GameConfig.ToString(), "gameconfig"},
            {ConfigureEnum.FrameworkConfig.ToString(), "generalconfig"},

        };

        private static string _url;
        /// <summary>
        /// Cache keyed by config type name, then by version; each successful metadata fetch clears
        /// and refills one inner dictionary.
        /// </summary>
        static Dictionary<string, Dictionary<string, ConfigureMeta>> _configData = new Dictionary<string, Dictionary<string, ConfigureMeta>>();
        /// <summary>
        /// Must run before any request: without it _url is null and the request URL is just the
        /// route name. Calling it again drops every cached version.
        /// </summary>
        public static void Init(string url = "https://portal.example/api/"){
            _url = url;
            _configData.Clear();
            _configData.Add(ConfigureEnum.GameConfig.ToString(), new Dictionary<string, ConfigureMeta>());
            _configData.Add(ConfigureEnum.FrameworkConfig.ToString(), new Dictionary<string, ConfigureMeta>());
        }
        /// <summary>
        /// Gets the config data.
        /// </summary>
        /// <returns>The config data.</returns>
        /// <param name="configname">Configname.</param>
        /// <param name="version">Version.</param>
        /// <param name="callback">[0]: Result(OK, Failed); [1] json data</param>
        public static void GetConfigData(ConfigureEnum configname, string version, Action<string, string> callback){
            _GetConfigData(configname.ToString(), version, callback);            
        }
        
        /// <summary>
        /// Fetches metadata only on a cache miss. After a successful fetch the version can still be
        /// absent from the new list, and then _FetchConfigData reports the failed lookup.
        /// </summary>
        private static void _GetConfigData(string configname, string version, Action<string, string> callback)
        {
            //We should know all config type first
            if(!_configData.ContainsKey(configname) || !_configData[configname].ContainsKey(version))
            {
                _GetConfigureMeta(configname, (string result, Dictionary<string, ConfigureMeta> metadic) =>{
                    if(result == "OK"){
                        _FetchConfigData(configname, version, callback);
                    }else{
                        // A failed metadata fetch gives Failed with an empty payload, unlike the
                        // message strings that _FetchConfigData sends.
                        if(callback != null) callback("Failed", string.Empty);
                    }
                });
            }else{
                _FetchConfigData(configname, version, callback);    
            }   
        }

        private static void _FetchConfigData(string configname, string version, Action<string, string> callback)
        {
            if(_configData.ContainsKey(configname) && _configData[configname].ContainsKey(version)){
                HTTP.Request request = new HTTP.Request("GET", _configData[configname][version].url);
                HTTP.UniWeb.Instance.Send(request, (HTTP.Response mainresponse) => {
                    // Any status other than 200 counts as failure, and the status is put into the
                    // payload text.
                    if(mainresponse.status == 200){
                        if(callback != null) callback("OK", mainresponse.Text);
                    }else{
                        if(callback != null) callback("Failed", "Download Failed with status:" + mainresponse.status);
                    }
                });
            }else{
                if(callback != null) callback("Failed", "Can't find configname or version in dic.");
            }

        }

        public static void GetConfigureMeta(ConfigureEnum configname, Action<string, Dictionary<string, ConfigureMeta>> callback)
        {
            _GetConfigureMeta(configname.ToString(), callback);
        }
        
        /// <summary>
        /// Creates the inner dictionary first so the response handler can index
        /// _configData[configname], even for names outside ConfigureEnum.
        /// </summary>
        private static void _GetConfigureMeta(string configname, Action<string, Dictionary<string, ConfigureMeta>> callback)
        {
            //First create a container
            if(!_configData.ContainsKey(configname)){
                _configData.Add(configname, new Dictionary<string, ConfigureMeta>());
            }
            // For example, a base URL ending in api/ with GameConfig gives api/gameconfig, and an
            // unrouted name gives api/generalconfig.
            string url = _url;
            if (_urlrouter.ContainsKey(configname))
            {
                url += _urlrouter[configname];
            }else{
                url += "generalconfig";
            }
            
            try{
                string jsonmap = null;
                var request = ServiceHelper.CreateHttpRequest("GET", url, jsonmap);
                // The config name is also sent in a ConfigType header.
                request.headers.Add("ConfigType", configname);
                HTTP.UniWeb.Instance.Send(request, (HTTP.Response response) => {
                    if (response.status == 200)
                    {
                        var text = response.Text;
                        // The body must be a JSON array of objects with version and url fields.
                        JArray ja = JArray.Parse(response.Text);
                        var result = ja.ToObject<List<ConfigureMeta>>();
                        _configData[configname].Clear();
                        foreach (var r in result)
                        {
                            // Versions must be unique within the list, since Dictionary.Add throws
                            // on a repeated key.
                            _configData[configname].Add(r.version, r);
                        }
                        if (callback != null)
                        {
                            callback("OK", _configData[configname]);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("_FetchConfigureMeta reponse status:" + response.status);
                        if (callback != null)
                        {
                            callback("Failed", null);
                        }
                    }
                });
            }catch(Exception e){
                UnityEngine.Debug.Log("_FetchConfigureMeta error:" + e.Message);
                if (callback != null)
                {
                    callback("Failed", null);
                }
            }
        }
    }
}
