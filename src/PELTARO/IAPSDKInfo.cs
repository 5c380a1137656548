/*
 * Serializable configuration records for in-app purchase SDKs, each constructor fixing its
 * IAPSDKEnum value and starting inactive. The dummy and Unity records support Android and iOS,
 * while HuaWei and YiJie are Android only. The dummy record carries a fixed test SKU and a URL,
 * and the Android-only records carry the ids, keys and URLs for their native SDKs.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    [Beebyte.Obfuscator.Skip]
    public class IAPSDKInfo : BaseSDKInfo<IAPSDKEnum>
    {
        public IAPSDKInfo(IAPSDKEnum sdkenum,bool active = false) : base(sdkenum, active)
        {

        }
    }
    
    /// <summary>
    /// 假测试IAP：所有交易自动成功
    /// </summary>
    [Serializable]
    public class DummyIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// A compile-time constant, so it belongs to the type rather than to a record and is not
        /// serialized with the other settings.
        /// </summary>
        public const string TEST_SKU = "PELTARO.TEST.OK.ITEM.SKU";

        public string TEST_URL;

        public DummyIAPSDKInfo() : base(IAPSDKEnum.DummyIAPSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
            AvailableType = SDKType.normal;
        }
    }

    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.huawei.HuaWeiApplication", false)]
    public class HuaWeiIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// Each field marked PELTAROAndroidSDKData is handed to the native Android SDK.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string PAY_ID;
        [PELTAROAndroidSDKData]
        public string PAY_RSA_PUBLIC;
        [PELTAROAndroidSDKData]
        public string PAY_RSA_PRIVATE;
        [PELTAROAndroidSDKData]
        public string LOGIN_RSA_PUBLIC;
        [PELTAROAndroidSDKData]
        public string GET_PAY_PRIVATE_KEY_URL;
        [PELTAROAndroidSDKData]
        public string GET_BUOY_PRIVATE_KEY_URL;

        public HuaWeiIAPSDKInfo() : base(IAPSDKEnum.HuaWeiIAPSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }

    /// <summary>
    /// 易接的支付插件
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.YiJieApplication", false)]
    public class YiJieIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// checkURL, syncURL and the two ids are plain settings and, unlike the HuaWei fields,
        /// carry no PELTAROAndroidSDKData mark.
        /// </summary>
        public string checkURL;

        public string syncURL;

        public String APP_ID;

        public String CHANNEL_ID;

        public YiJieIAPSDKInfo() : base(IAPSDKEnum.YiJieIAPSDKInfo, false)
        {
            AvailablePlatform = SDKPlatform.Android;
            AvailableType = SDKType.normal;
        }
    }

	[Serializable]
	public class UnityIAPSDKInfo : IAPSDKInfo
	{
		public UnityIAPSDKInfo() : base(IAPSDKEnum.UnityIAPSDKInfo, false)
		{
			AvailablePlatform = SDKPlatform.Android | SDKPlatform.iOS;
			AvailableType = SDKType.normal;
		}

	}
}
