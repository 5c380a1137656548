/*
 * Runs the Google Play license check: StartCheck creates the Java helper class handle once, then
 * calls its static CheckNow with the Google Play public key. The native result string later
 * arrives at LicensingHandler, which maps it to an AnticrackState and hands it to
 * AnticrackManager's crackHandler.
 */
using UnityEngine;

namespace PELTARO
{
	public class GoogleLicensingHelper : SingletonMonoBehaviourClass<GoogleLicensingHelper>
	{
		private bool mInited = false;
		private AndroidJavaClass mLicensingClass = null;

		private void Init()
		{
			if(mInited) return;
			mLicensingClass = new AndroidJavaClass("com.peltaro.supplementary.GoogleLicensingHelper");
			mInited = true;
		}

		[Beebyte.Obfuscator.SkipRename]
		[PELTARONativeCallback]
		public void LicensingHandler(string result)
		{
		    var sdk = AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo) as GooglePlayAnticrackSDKInfo;

            if (AnticrackManager.instance.crackHandler == null) 
				return;

		    // "allow", "retry" and "gotostore" map to Allow, Retry and GoToStore; any other result
		    // is dropped.
		    switch (result)
			{
				case "allow":
					AnticrackManager.instance.crackHandler(sdk, AnticrackState.Allow, string.Empty);
					break;
				case "retry":
					AnticrackManager.instance.crackHandler(sdk, AnticrackState.Retry, string.Empty);
					break;
				case "gotostore":
					AnticrackManager.instance.crackHandler(sdk, AnticrackState.GoToStore, string.Empty);
                    break;
			}
        }

		public void StartCheck()
		{
			Init();
            var sdk = AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo) as GooglePlayAnticrackSDKInfo;
            // Needs a registered GooglePlayAnticrackSDKInfo; otherwise sdk is null and reading
            // publicKey throws.
            mLicensingClass.CallStatic("CheckNow", sdk.publicKey);
		}
	}
}
