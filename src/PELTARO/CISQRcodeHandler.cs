/*
 * Receives QR-launch strings from native code, hands them to C# subscribers, and builds launch
 * strings from the configured URL. Init reads the QRcodeEnable runtime setting, which defaults to
 * 1. Only when that value is 1 does Init mark the handler ready and call InitQRLaunch on the
 * Android class. UrlHandler runs as a native callback and ignores every string until Init has
 * enabled it. After that it raises onReceiveQRcodeString. GetQRcodeUrl takes launchURL from the
 * QR-launch SDK info held by SupplementaryManager.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [PELTAROCommonConfig("QRcodeEnable",
        1,
        "PELTARO Extension",
        CommonConfigType.RuntimeConfig)]
    [CISiOSSDK("QRcodeHandlerAppController")]
    public class CISQRcodeHandler : SingletonMonoBehaviourClass<CISQRcodeHandler>, ICISNativeSDK
    {
        private const string CONFIG_CATEGORY = "PELTARO Extension";
        private const string CONFIG_QRCODEENABLE = "QRcodeEnable";
        private bool m_inited = false;

        private AndroidJavaClass m_classQRLaunchActivity;

        public CISQRcodeHandler()
        {
        }

        /// <summary>
        /// The initial empty handler keeps the event non-null even when nobody has subscribed.
        /// </summary>
        public event Action<string> onReceiveQRcodeString = inputString => { };

        public void Init()
        {
            var QRcodeEnable = PELTAROCommonConfigDatabaseRuntime.GetInt(CONFIG_CATEGORY, CONFIG_QRCODEENABLE, 1);
            if (QRcodeEnable == 1)
            {
                // m_inited is set before the Java class is created, so UrlHandler forwards strings
                // even if the null check below returns early.
                m_inited = true;
                m_classQRLaunchActivity = new AndroidJavaClass("com.peltaro.supplementry.QRLaunchActivity");
                if (m_classQRLaunchActivity == null)
                {
                    return;
                }

                m_classQRLaunchActivity.CallStatic("InitQRLaunch");
            }
        }

        public string GetQRcodeUrl()
        {
            QRLaunchSupplementarySDKInfo sdkinfo = SingletonMonoBehaviourClass<SupplementaryManager>.instance.GetSDKInfo(
                SupplementarySDKEnum.QRLaunchSupplementarySDKInfo) as QRLaunchSupplementarySDKInfo;
            // This requires the manager to hold a QRLaunchSupplementarySDKInfo for this key,
            // because the as-cast gives null for any other type.
            return sdkinfo.launchURL;
        }

        public string MakeQRLaunchString(string inputstring)
        {
            return GetQRcodeUrl() + inputstring;
        }

        [PELTARONativeCallback]
        [Beebyte.Obfuscator.SkipRename]
        private void UrlHandler(string inputString)
        {
            if (!m_inited)
            {
                return;
            }

            if (onReceiveQRcodeString != null)
            {
                onReceiveQRcodeString(inputString);
            }
        }
    }
}
