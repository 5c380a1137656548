/*
 * Receives UC license and exit notifications as strings and forwards them: license results go to
 * AnticrackManager's crackHandler together with the UC record, and exit notices go to
 * sdkExitHandler.
 */
using UnityEngine;
using PELTARO;
using System;

namespace PELTARO
{
	public class CISUCAnticrackHandler : SingletonMonoBehaviourClass<CISUCAnticrackHandler>,ICISNativeSDK
	{
		private bool m_inited = false;
		private AndroidJavaClass m_classUCAnticrackActivity = null;

		public Action sdkExitHandler;

        public void Init()
	    {
            
		}
        //
        // UC License receive handler
        //
		void LicenseHandler(string inputString)
		{
			// Both handlers drop messages while m_inited is false; this one also drops them when
			// no crackHandler is set.
			if(!m_inited) return;

			if(AnticrackManager.instance.crackHandler == null)
			    return;
            var sdk = AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.UCAnticrackSDKInfo) as UCAnticrackSDKInfo;
            // Only "OK", as Allow, and "FAIL", as Fail, are forwarded; any other string is
            // ignored.
            switch (inputString)
			{
				case "OK":
					AnticrackManager.instance.crackHandler(sdk, AnticrackState.Allow, string.Empty);
					break;

				case "FAIL":
					AnticrackManager.instance.crackHandler(sdk, AnticrackState.Fail, string.Empty);
					break;
			}
		}

        //
        // UC exit receive handler
        //
        private void SDKExitHandler(string data)
        {
            if(!m_inited || sdkExitHandler == null)
                return;
            sdkExitHandler();
        }

        public void ExitSDK()
	    {
            
		}
	}
}
