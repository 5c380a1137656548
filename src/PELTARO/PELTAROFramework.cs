/*
 * Performs a one-time startup check that the native SDK packages listed in a bundled config
 * resource can be loaded as Java classes. FrameworkVerifier triggers InitLoad at subsystem
 * registration. InitLoad reads the config through LoadNativeConfig, runs verifyNativeSDKs, and
 * calls DisplayInfo when the check fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace PELTARO
{
    [MacroDependency("PELTARO_ANTICRACK")]
    public static class PELTAROFramework
    {
        [Beebyte.Obfuscator.Skip]
        private class NativeConfigData
        {
            /// <summary>
            /// Deserialized shape of the config resource: a string map plus the list of SDK entries
            /// to check.
            /// </summary>
            public Dictionary<string, string> config;

            public List<NativeSdkEntry> sdk;
        }
        [Beebyte.Obfuscator.Skip]
        private class NativeSdkEntry
        {
            public string package;

            /// <summary>
            /// Only package is read during the check; instancing defaults to true when the JSON
            /// omits it.
            /// </summary>
            public bool instancing = true;

            public Hashtable data;
        }
        [Beebyte.Obfuscator.Skip]
        static readonly string RESOUCE_NATIVE_CONFIG_FILE_NAME = Encoding.UTF8.GetString(Convert.FromBase64String("Q0lTTmF0aXZlQ29uZmln"));

        static NativeConfigData m_frameworkdata;
        public static bool m_inited = false;

        internal static void InitLoad(){
            // m_inited is set even when loading or the check fails, so a later call never retries.
            if (m_inited) return;
            //load config
            LoadNativeConfig();
            bool sdk_exist = verifyNativeSDKs();
            if (!sdk_exist) {
                DisplayInfo();
            }
            m_inited = true;
            
        }

        static void DisplayInfo(){
        }


        static void LoadNativeConfig()
        {

            TextAsset textFile = Resources.Load<TextAsset>(RESOUCE_NATIVE_CONFIG_FILE_NAME);
            if (textFile == null)
            {
                Debug.LogError("[PELTAROFramework] load config data null");
                return;
            }
            bool success = false;
            try
            {
                string json = textFile.text;
                m_frameworkdata = JsonConvert.DeserializeObject<NativeConfigData>(json);
                success = true;
            }
            catch (Exception e)
            {
                success = false;
            }

            // When the text is not plain JSON, the raw bytes go through RC4.Encrypt keyed by the
            // bundle identifier and the result is parsed. If that also fails, m_frameworkdata is
            // set to null.
            if(!success){
                try{
                    byte[] rawbytes = textFile.bytes;
                    string rawData = Encoding.UTF8.GetString(rawbytes);
                    string rawJson = RC4.Encrypt(rawData, Application.bundleIdentifier);
                    m_frameworkdata = JsonConvert.DeserializeObject<NativeConfigData>(rawJson);
                    success = true;
                }catch (Exception e)
                {
                    m_frameworkdata = null;
                }
            }
             
            
        }

        static bool verifyNativeSDKs()
        {
            bool sdk_exist = true;
            // A missing config counts as failure, while a config with no SDK list, or an empty
            // one, passes.
            if (m_frameworkdata == null)
            {
                return false;
            }
            if (m_frameworkdata.sdk == null || m_frameworkdata.sdk.Count == 0)
            {
                sdk_exist = true;
            }
            else
            {
                try{
                    foreach (NativeSdkEntry sdk in m_frameworkdata.sdk)
                    {
                        string package = sdk.package;

                        // Constructing an AndroidJavaClass for each package is the existence test;
                        // the first exception ends the loop and returns false.
                        AndroidJavaClass jc = new AndroidJavaClass(package);
                        IntPtr jcptr = jc.GetRawClass();
                    }
                }
                catch(Exception e){
                    return false;
                }
            }
            return sdk_exist;

        }
    }

    [Beebyte.Obfuscator.SkipRename]
    class FrameworkVerifier : MonoBehaviour
    {
        Texture2D tex;

        string info;

        Material mat;

        [Beebyte.Obfuscator.SkipRename]
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void InitOnLoad(){
            PELTAROFramework.InitLoad();
        }

        private void Awake()
        {
            // Logs this message on every Awake, whatever the result of the check.
            Debug.Log("verify peltaro framework error");
        }
    }
}
