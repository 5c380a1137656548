/*
 * Serializable configuration records for the anti-crack SDKs, each constructor fixing its
 * AnticrackSDKEnum value, an Android-only platform and the normal type with the SDK inactive, plus
 * a Json.NET converter that stores a FileInfo as a path string. The UC record uses that converter
 * for its pay authorization file, and the Google Play record's public key is what
 * GoogleLicensingHelper passes to the native license check.
 */
using System;
using Newtonsoft.Json;
using System.IO;

namespace PELTARO
{
    [Serializable]
    [Beebyte.Obfuscator.Skip]
    public class AnticrackSDKInfo : BaseSDKInfo<AnticrackSDKEnum>
    {
        public AnticrackSDKInfo(AnticrackSDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    /// <summary>
    /// 防破解插件，主要防盗版
    /// </summary>
    [Serializable]
    public class DummyAnticrackSDKInfo : AnticrackSDKInfo
    {
        public DummyAnticrackSDKInfo() : base(AnticrackSDKEnum.DummyAnticrackSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.supplementary.TaptapAntiCrackSDK", true)]
    public class TapTapAnticrackSDKInfo: AnticrackSDKInfo
    {
        /// <summary>
        /// tap tap service public key
        /// </summary>
        [PELTAROAndroidSDKData]
        public string publicKey;

        public TapTapAnticrackSDKInfo()
            : base(AnticrackSDKEnum.TapTapAnticrackSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    public class GooglePlayAnticrackSDKInfo:AnticrackSDKInfo
    {
        /// <summary>
        /// google play service public key
        /// </summary>
        public string publicKey;

        public GooglePlayAnticrackSDKInfo() : base(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    [PELTAROAndroidSDK("com.ucweb.h5runtime.UnityDemoApplication", false)]
    public class UCAnticrackSDKInfo : AnticrackSDKInfo
    {
        public string gameid;

        /// <summary>
        /// PayAuthFile goes through FileInfoConvert, so a bad or non-string JSON value loads as
        /// null instead of failing deserialization.
        /// </summary>
        [IODescription("/UC/assets/UCPaySDK/pay.png")]
        [JsonConverter(typeof(FileInfoConvert))]
        public FileInfo PayAuthFile = null;

        public bool isLandscape;
     
        public UCAnticrackSDKInfo() : base(AnticrackSDKEnum.UCAnticrackSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }
}

public class FileInfoConvert : Newtonsoft.Json.JsonConverter
{
    public FileInfoConvert() : base()
    {
    }

    /// <summary>
    /// Only a JSON string becomes a FileInfo; a JSON null or any other token gives null. new
    /// FileInfo throws on an empty or invalid path, which is caught here and also gives null.
    /// </summary>
    public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        if (reader.TokenType == Newtonsoft.Json.JsonToken.String)
        {
            string value = reader.Value.ToString();
            try
            {
                return new FileInfo(value);
            }
            catch (Exception)
            {
                return null;
            }
        }
        return null;
    }

    public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
        }
        else
        {
            // Writes FullName, the absolute path, so a relative path read earlier, such as
            // "UC/pay.png", is saved back prefixed with the process's current directory.
            writer.WriteValue((value as FileInfo).FullName);
        }
    }

    /// <summary>
    /// Matches the FileInfo type exactly and nothing else.
    /// </summary>
    public override bool CanConvert(System.Type objectType)
    {
        if (objectType == typeof(FileInfo))
        {
            return true;
        }
        return false;
    }
}
