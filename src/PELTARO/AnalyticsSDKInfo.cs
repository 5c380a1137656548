/*
 * Serializable configuration records for each analytics SDK, plus a small hierarchy of log-entry
 * records. Each concrete SDK class has a parameterless constructor that passes its own GASDKEnum
 * value to the base with the SDK inactive, then sets its supported platforms as a bitwise
 * combination of SDKPlatform flags and its SDKType. Public fields hold per-SDK settings such as
 * tracking codes, app ids and tokens.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    [Beebyte.Obfuscator.Skip]
    public class GASDKInfo : BaseSDKInfo<GASDKEnum>
    {
        /// <summary>
        /// Shared base for every analytics SDK record; the enum value is the key AnalyticsManager
        /// passes to GetSDKInfo to find a record, and active defaults to false.
        /// </summary>
        public GASDKInfo(GASDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    /// <summary>
    /// Description of GoogleAnalysis:https://developers.google.com/analytics/devguides/collection/unity/v3/plugin
    /// 1、Dispatch Period: The dispatch period in seconds. &lt; 0, 3600&gt;
    /// 2、Sample Rate: The sample rate to use. &lt;0F, 100F&gt;
    /// </summary>
    [Serializable]
    public class GoogleGASDKInfo : GASDKInfo
    {
        [Tooltip("The tracking code to be used for Android. Example value: UA-XXXX-Y.")]
        public string androidTrackingCode;

        [Tooltip("The tracking code to be used for iOS. Example value: UA-XXXX-Y.")]
        public string IOSTrackingCode;

        [Tooltip("The tracking code to be used for platforms other than Android and iOS. Example value: UA-XXXX-Y.")]
        public string otherTrackingCode;

        [Tooltip("The application name. This value should be modified in the Unity Player Settings.")]
        public string productName;

        [Tooltip("The application identifier. Example value: com.company.app.")]
        public string bundleIdentifier;

        [Tooltip("The application version. Example value: 1.2")]
        public string bundleVersion;

        [Tooltip("If checked, the IP address of the sender will be anonymized.")]
        public bool anonymizeIP;

        [Tooltip("Automatically report uncaught exceptions.")]
        public bool UncaughtExceptionReporting;
        
        [Tooltip("Automatically send a launch event when the game starts up.")]
        public bool sendLaunchEvent;
        
        [Tooltip("If checked, hits will not be dispatched. Use for testing.")]
        public bool dryRun;

        // default dispatch period:5s (Conforms Objective-C-API)
        [Tooltip("The dispatch period in seconds. Only required for Android and iOS. < 0, 3600>")]
        public int dispatchPeriod = 5;

        /// <summary>
        /// Defaults to 100, the upper end of the 0 to 100 range stated in the tooltip.
        /// </summary>
        [Tooltip("The sample rate to use. Only required for Android and iOS. <0F, 100F>")]
        public float sampleFrequency = 100f;

        [Tooltip("The log level. Default is WARNING.")]
        public string logLevel = "warning";
        
        [Tooltip("The amount of time in seconds your application can stay inthe background before the session is ended. Default is 30 minutes (1800 seconds). A value of -1 will disable session management.")]
        public int sessionTimeout = 1800;
        
        
        /// <summary>
        /// Supports Android and iOS, both flags set together, and starts inactive until SetActive
        /// or SetActiveByConfig turns it on.
        /// </summary>
        public GoogleGASDKInfo():base(GASDKEnum.GoogleGASDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    public class UMengGASDKInfo:GASDKInfo
    {
        public string appid_iOS;
        public string appid_Android;
        
        /// <summary>
        /// Written by AnalyticsManager.SetChannel_UMengGASDKInfo from the "channel" init argument,
        /// and only before the UMeng init handler has set its flag.
        /// </summary>
        public string channelid;

        public bool enableLog;

        public string specialVersion;

        public bool enableDPlus;

        public UMengGASDKInfo() : base(GASDKEnum.UMengGASDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    public class FirebaseGASDKInfo : GASDKInfo
    {
        public FirebaseGASDKInfo() : base(GASDKEnum.FirebaseGASDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    public class AdjustGASDKInfo : GASDKInfo
    {
        public string appToken;

        public string eventToken;

        public string transEventToken;

        public string execptionEventToken;
        public AdjustGASDKInfo() : base(GASDKEnum.AdjustGASDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }



    /// <summary>
    /// Dummy GA is for test.do nothing but logs to console.
    /// </summary>
    [Serializable]
    public class DummyGASDKInfo : GASDKInfo
    {
        public DummyGASDKInfo() : base(GASDKEnum.DummyGASDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    public class GameGASDKInfo : GASDKInfo
    {

        public string app_id;

        public string app_secret;

        public GameGASDKInfo() : base(GASDKEnum.GameGASDKInfo, false)
        {
            // The only analytics record here whose platforms include PC and the Windows editor as
            // well as Android and iOS.
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS | SDKPlatform.PC | SDKPlatform.EditorWindows;
            AvailableType = SDKType.normal;
        }
    }

    /// <summary>
    /// Base log record holding the user id, build version, device type, frame rate and time of the
    /// entry; PELTARO_Logger adds a text content field and PELTARO_LoggerTransaction adds paygrid
    /// on top of that.
    /// </summary>
    [Serializable]
    public class PELTARO_LoggerBase 
    {
        public string userId;
        public string version;
        public string deviceType;
        public float fps;
        public DateTime timeStamp;
    }

    [Serializable]
    public class PELTARO_Logger : PELTARO_LoggerBase
    {
        public string content;
    }

    [Serializable]
    public class PELTARO_LoggerTransaction : PELTARO_Logger
    {
        public float paygrid;
    }
}
