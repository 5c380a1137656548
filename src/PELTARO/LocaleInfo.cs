/*
 * Reads the device locale from an Android Java class as a JSON string and deserializes it into
 * LocaleInfoData. Constants cover common country and language codes. LocaleInfo.Init must succeed
 * before GetLocaleData returns anything, and SupplementaryManager's
 * Init_LocaleInfoSupplementarySDKInfo step calls Init. LocaleInfoTest is a debug MonoBehaviour: it
 * initializes the manager, fetches the locale at start, shows the fields on screen, and can fetch
 * again from a button.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace PELTARO
{
    public class LocaleInfoData
    {
        public string Country;
        public string Language;
        public string DisplayName;
        public string Variant;
        public string Identifier;
    }

    public class LocaleCountry
    {
        public const string CN = "CN";
        public const string TW = "TW";
        public const string US = "US";
        public const string HK = "HK";
        public const string MO = "MO";
    }

    public class LocaleLanguage
    {
        public const string zh = "zh";
        public const string en = "en";
    }

    public class LocaleInfo : SingletonClass<LocaleInfo>
    {
        bool m_inited;
        static AndroidJavaClass m_class_cislocale = null;
        /// <summary>
        /// Static cache of the last deserialized result; a failed fetch leaves it unchanged.
        /// </summary>
        static LocaleInfoData m_locale = null;

        public bool Init()
        {
            // Repeat calls return true without creating the Java class again.
            if (m_inited)
            {
                return true;
            }

            m_class_cislocale = new AndroidJavaClass("com.peltaro.supplementary.PELTAROLocale");
            if (m_class_cislocale == null)
            {
                m_inited = false;
                return false;
            }

            Debug.Log("LocaleInfo init");
            m_inited = true;
            return true;
        }

        /// <summary>
        /// LocaleInfoData 的实例 或者 null（null 表示获取locale 出现问题）
        /// </summary>
        /// <returns></returns>
        public LocaleInfoData GetLocaleData()
        {
            if (!m_inited)
            {
                Debug.Log("LocaleInfo not inited");
                return null;
            }

            try
            {
                var info = m_class_cislocale.CallStatic<string>("GetLocale");
                m_locale = JsonConvert.DeserializeObject<LocaleInfoData>(info);
            }
            catch (Exception e)
            {
                // The error is only logged, and the method falls through to return the previously
                // cached value, which is null if no fetch has ever produced data.
                Debug.Log("GetLocaleInfo errpr:" + e.Message);
            }

            return m_locale;
        }
    }

}

public class LocaleInfoTest : MonoBehaviour
{
    public string info;

    public PELTARO.LocaleInfoData data;

    private void Start()
    {
        // Passes no arguments and no callback; the locale init step skips its callback when that
        // is null.
        PELTARO.SupplementaryManager.instance.Init(null, null);
        data = PELTARO.LocaleInfo.instance.GetLocaleData();
        // info keeps the JSON form in a public field, so it shows in the Inspector rather than in
        // OnGUI.
        info = JsonConvert.SerializeObject(data);
    }

    void OnGUI()
    {
        GUILayout.Label("sysLanguage:" + Application.systemLanguage.ToString());
        if (data == null)
        {
            // A null result is replaced by an empty instance, so the labels below can read its
            // fields and simply show empty values.
            data = new PELTARO.LocaleInfoData();
        }

        GUILayout.Label("Country:" + data.Country);
        GUILayout.Label("DisplayName:" + data.DisplayName);
        GUILayout.Label("Language:" + data.Language);
        GUILayout.Label("Identifier:" + data.Identifier);

        if (GUILayout.Button("GetLocale", GUILayout.Width(300), GUILayout.Height(100)))
        {
            var locale = PELTARO.LocaleInfo.instance.GetLocaleData();
            info = JsonConvert.SerializeObject(locale);
        }
    }
}
