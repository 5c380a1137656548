/*
 * Declares a configuration record for each supplementary SDK, the manager that initializes them,
 * and a static helper that opens store rating pages. Each SupplementarySDKInfo subclass passes its
 * own enum key to the base constructor, starts inactive, and is limited to iOS and Android release
 * builds. Some subclasses also carry settings such as a launch URL, a license key or a rating
 * channel. SupplementaryManager relies on its generic base to look records up by enum through
 * GetSDKInfo. Its Init_ methods are named per SDK and report their outcome through an optional
 * callback. PELTARORatingInterface reads the rating record from the manager and calls into Android
 * Java according to the channel.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    [Beebyte.Obfuscator.Skip]
    public class SupplementarySDKInfo : BaseSDKInfo<SupplementarySDKEnum>
    {
        /// <summary>
        /// Defaults to inactive, and every subclass here also passes false explicitly.
        /// </summary>
        public SupplementarySDKInfo(SupplementarySDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    [Serializable]
    public class DummySupplementarySDKInfo : SupplementarySDKInfo
    {
        public DummySupplementarySDKInfo() : base(SupplementarySDKEnum.DummySupplementarySDKInfo, false)
        {
            // The platforms are combined with a bitwise OR, so this record applies to both iOS and
            // Android.
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    public class QRLaunchSupplementarySDKInfo : SupplementarySDKInfo
    {
        /// <summary>
        /// Prefix that CISQRcodeHandler.MakeQRLaunchString puts in front of each input string.
        /// </summary>
        public string launchURL;

        public QRLaunchSupplementarySDKInfo() : base(SupplementarySDKEnum.QRLaunchSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    [CISiOSSDK("VuforiaNativeRendererController")]
    public class QRScanSupplementarySDKInfo : SupplementarySDKInfo  //原生代码中引用过，不可以修改类名
    {
        public string licenseKey;

        public QRScanSupplementarySDKInfo()
            : base(SupplementarySDKEnum.QRScanSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }


    /// <summary>
    /// Both attributes name native classes; the Android name must match the Java class used by
    /// PELTARORatingInterface.
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.supplementary.RatingSupplementarySDK", true)]
    [CISiOSSDK("AppleRatingAppController")]
    public class RatingSupplementarySDKInfo : SupplementarySDKInfo
    {
        public enum RatingPlatform
        {
            Default,
            iOS,
            GooglePlay,
            Taptap
        }

        /// <summary>
        /// Passed unchanged to the Android launch calls for the Default, GooglePlay and Taptap
        /// channels.
        /// </summary>
        public string packageName;
        public string appid;
        /// <summary>
        /// Selects the branch in LaunchRating. A fresh instance holds Default, the first enum
        /// value, and Default takes the Google Play path.
        /// </summary>
        public RatingPlatform channel;

        public RatingSupplementarySDKInfo()
            : base(SupplementarySDKEnum.RatingSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    public class LocaleInfoSupplementarySDKInfo : SupplementarySDKInfo
    {
        public LocaleInfoSupplementarySDKInfo() : base(SupplementarySDKEnum.LocaleInfoSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    public class ImagePickerSupplementarySDKInfo : SupplementarySDKInfo
    {
        public ImagePickerSupplementarySDKInfo() : base(SupplementarySDKEnum.ImagePickerSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    public class LocalNotificationSupplementarySDKInfo : SupplementarySDKInfo
    {
        public LocalNotificationSupplementarySDKInfo() : base(
            SupplementarySDKEnum.LocalNotificationSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }

    [Serializable]
    public class FacebookAdvertisingSupplementarySDKInfo : SupplementarySDKInfo
    {
        public string ApplicationId;

        public FacebookAdvertisingSupplementarySDKInfo() : base(
            SupplementarySDKEnum.FacebookAdvertisingSupplementarySDKInfo, false)
        {
            AvailablePlatform = Platform.iOS | Platform.Android;
            AvailableType = BuildType.Release;
        }
    }


    [Serializable]
    [MacroDependency("LOG_CISSUPPLY")]
    /// <summary>
    /// Supplementary 业务主管理类
    /// 
    /// SupplementaryManager.Init（需要启动流程中介入调用）
    /// </summary>
    public class SupplementaryManager : BaseManager<SupplementaryManager, SupplementarySDKInfo, SupplementarySDKEnum>
    {
        /// <summary>
        /// Same symbol as the MacroDependency attribute on this class; it gates the Log method
        /// below.
        /// </summary>
        private const string LOG_MACRO = "LOG_CISSUPPLY";

        #region //初始化各自补充内容

        /// <summary>
        /// Forwards both arguments unchanged to the base Init. LocaleInfoTest calls it with null
        /// for both.
        /// </summary>
        public void Init(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
            base.Init(args, callback);
        }

        /// <summary>
        /// Because of ConditionalAttribute, calls to Log, including the evaluation of their
        /// arguments, are left out of any build where LOG_CISSUPPLY is not defined.
        /// </summary>
        [Conditional(LOG_MACRO)]
        public static void Log(object info)
        {
            BaseManagerLogger<SupplementaryManager>.Log(info);
        }

        /// <summary>
        /// Reports success immediately with this SDK's record; a null callback is simply skipped.
        /// </summary>
        void Init_DummySupplementarySDKInfo(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
            if (callback != null)
            {
                callback(GetSDKInfo(SupplementarySDKEnum.DummySupplementarySDKInfo), ResultEnum.Ok, null);
            }
        }

        void Init_FacebookAdvertisingSupplementarySDKInfo(Hashtable arg,
            Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
        }

        void Init_ImagePickerSupplementarySDKInfo(Hashtable arg,
            Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
            //do nothing
        }

        static Action<string, string, Texture2D, string> _imagePickerCallback = null;

        public static void BrowseImage(Action<string, string, Texture2D, string> callback)
        {
        }

        void Init_LocalNotificationSupplementarySDKInfo(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
        }

        void Init_LocaleInfoSupplementarySDKInfo(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
            // LocaleInfo.Init returns early once it has succeeded, so running this step again just
            // reports success again.
            bool result = PELTARO.LocaleInfo.instance.Init();

            if (null != callback)
            {
                // Fail is reported only when Init finds its Java class reference null.
                callback(GetSDKInfo(SupplementarySDKEnum.LocaleInfoSupplementarySDKInfo),
                    (result ? ResultEnum.Ok : ResultEnum.Fail), null);
            }
        }

        void Init_QRLaunchSupplementarySDKInfo(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
        }

        void Init_QRScanSupplementarySDKInfo(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
        }

        GameObject arcamera;
        int cimageW, cimageH;
        Action<string, string> _callback;

        public event Action<int, int> onCameraImageSizeChanged;

        public void StartQRScan(Action<string, string> callback, RenderTexture rtexture = null)
        {
        }

        public void FlashLightEnable(bool enable)
        {
        }

        public void StopQRScan(bool destroy = false)
        {
        }

        /// <summary>
        /// No native setup happens here; the Java rating class is created lazily on the first
        /// launch instead.
        /// </summary>
        void Init_RatingSupplementarySDKInfo(Hashtable arg, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback)
        {
            if (callback != null)
            {
                callback(GetSDKInfo(SupplementarySDKEnum.RatingSupplementarySDKInfo), ResultEnum.Ok, null);
            }
        }

        #endregion
    }

    public class PELTARORatingInterface
    {
        /// <summary>
        /// Shared by the Google Play and Taptap helpers; whichever runs first creates it.
        /// </summary>
        private static AndroidJavaClass m_classRatingsdSDK;

        public static void LaunchRating()
        {
            // The direct cast throws if the stored record is some other type, while the null check
            // below handles a null result.
            RatingSupplementarySDKInfo rating_sdkinfo = (RatingSupplementarySDKInfo)SingletonMonoBehaviourClass<SupplementaryManager>.instance.GetSDKInfo(SupplementarySDKEnum.RatingSupplementarySDKInfo);
            if (rating_sdkinfo == null)
            {
                return;
            }

            switch (rating_sdkinfo.channel)
            {
                // An unset channel therefore opens the Google Play rating, the same as GooglePlay.
                case RatingSupplementarySDKInfo.RatingPlatform.Default:
                    LaunchGooglePlayRating(rating_sdkinfo.packageName);
                    break;
                // The iOS channel makes no call from this method.
                case RatingSupplementarySDKInfo.RatingPlatform.iOS:
                    break;
                case RatingSupplementarySDKInfo.RatingPlatform.GooglePlay:
                    LaunchGooglePlayRating(rating_sdkinfo.packageName);
                    break;
                case RatingSupplementarySDKInfo.RatingPlatform.Taptap:
                    LaunchTaptapRating(rating_sdkinfo.packageName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 启动应用内评论界面
        /// </summary>
        public static void LaunchInGameRating()
        {
        }

        /// <summary>
        /// 是否支持应用内应用评论
        /// </summary>
        /// <returns></returns>
        public static bool IsSupportingInGameRating()
        {
            // Fixed at false, whatever the platform or settings.
            return false;
        }



        static void LaunchGooglePlayRating(string packageName)
        {
            // Created only once; later calls from either helper reuse the same class.
            if (m_classRatingsdSDK == null)
            {
                m_classRatingsdSDK = new AndroidJavaClass(
                "com.peltaro.supplementary.RatingSupplementarySDK");
                if (m_classRatingsdSDK == null)
                {
                    return;
                }
            }

            // The package name is passed exactly as stored in the rating record, including when it
            // was never set.
            m_classRatingsdSDK.CallStatic("LaunchGooglePlayRating", packageName);

        }

        static void LaunchTaptapRating(string packageName)
        {
            if (m_classRatingsdSDK == null)
            {
                m_classRatingsdSDK = new AndroidJavaClass(
                    "com.peltaro.supplementary.RatingSupplementarySDK");
                if (m_classRatingsdSDK == null)
                {
                    return;
                }
            }

            // Same shared class as the Google Play path, calling its Taptap method with the stored
            // package name.
            m_classRatingsdSDK.CallStatic("LaunchTaptapRating", packageName);
        }
    }
}
