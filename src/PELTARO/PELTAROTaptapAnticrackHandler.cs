/*
 * Runs the TapTap license check on Android. AnticrackManager's TapTap StartCheck handler calls
 * Init, which creates the Java class handle, calls its static InitTaptapAntiCrack and then flags
 * this handler as initialized. The native side reports back through LicenseHandler with a status
 * string.
 */
using UnityEngine;
using PELTARO;

namespace PELTARO
{
	public class PELTAROTaptapAnticrackHandler : SingletonMonoBehaviourClass<PELTAROTaptapAnticrackHandler>, ICISNativeSDK
	{
		private bool m_inited = false;
		private AndroidJavaClass m_classTaptapAnticrackActivity = null;

		public void Init()
		{
			m_classTaptapAnticrackActivity = new AndroidJavaClass("com.peltaro.supplementary.TaptapAntiCrackSDK");
			if(m_classTaptapAnticrackActivity == null) return;
			
			m_classTaptapAnticrackActivity.CallStatic("InitTaptapAntiCrack");
			m_inited = true;
		}

		// Taptap License receive handler
		[PELTARONativeCallback]
		[Beebyte.Obfuscator.SkipRename]
		void LicenseHandler(string inputString) 
		{
		    // Results that arrive before Init has finished, or while no crackHandler is set, are
		    // dropped.
		    if (!m_inited) return;

		    if (AnticrackManager.instance.crackHandler == null)
		        return;
		    var sdk = AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.TapTapAnticrackSDKInfo) as TapTapAnticrackSDKInfo;
		    // Mapping: "OK" gives Allow, "FAIL" gives Fail, "NoTaptap" gives NotAvailable and
		    // "NoService" gives Retry; any other string is ignored.
		    switch (inputString)
		    {
		        case "OK":
		            AnticrackManager.instance.crackHandler(sdk, AnticrackState.Allow, string.Empty);
		            break;
		        case "FAIL":
		            AnticrackManager.instance.crackHandler(sdk, AnticrackState.Fail, string.Empty);
		            break;
		        case "NoTaptap":
		            AnticrackManager.instance.crackHandler(sdk, AnticrackState.NotAvailable, string.Empty);
		            break;
		        case "NoService":
		            AnticrackManager.instance.crackHandler(sdk, AnticrackState.Retry, string.Empty);
		            break;
		    }
		}
	}
}
