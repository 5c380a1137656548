using System;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Beebyte.Obfuscator;
using Debug = UnityEngine.Debug;


namespace PELTARO
{
	[Serializable]
	[MacroDependency(LOG_MACRO)]
    public class AnticrackManager : BaseManager<AnticrackManager,AnticrackSDKInfo,AnticrackSDKEnum>
	{
		private const string LOG_MACRO = "LOG_CISANTICRACK";

		public AnticrackManager()
		{
		}

		public Action<AnticrackSDKInfo, AnticrackState, string> crackHandler;

		public void Init(Action<AnticrackSDKInfo, AnticrackState, string> del, Action<AnticrackSDKInfo, ResultEnum, Hashtable> callback)
		{
			crackHandler = del;
            base.Init(null, callback);
		}

		public void StartCheck()
		{
            DispatchCall("StartCheck_",null);
		}

		[Conditional(LOG_MACRO)]
		static public void Log(object info)
		{
			BaseManagerLogger<AnticrackManager>.Log(info);
		}

        // dummy
        private void Init_DummyAnticrackSDKInfo(Hashtable args, Action<AnticrackSDKInfo, ResultEnum, Hashtable> callback)
        {
            if (callback != null)
            {
                callback(GetSDKInfo(AnticrackSDKEnum.DummyAnticrackSDKInfo), ResultEnum.Ok, null);
            }
        }


        // GooglePlay
        private void Init_GooglePlayAnticrackSDKInfo(Hashtable args, Action<AnticrackSDKInfo, ResultEnum, Hashtable> callback)
        {
            if (callback != null)
            {
                callback(GetSDKInfo(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo) as GooglePlayAnticrackSDKInfo, ResultEnum.Ok, null);
            }
        }

        private void StartCheck_GooglePlayAnticrackSDKInfo()
        {
// ReSharper disable once SuspiciousTypeConversion.Global
            GoogleLicensingHelper.instance.StartCheck();
        }

        // taptap
        private void Init_TapTapAnticrackSDKInfo(Hashtable args, Action<AnticrackSDKInfo, ResultEnum, Hashtable> callback)
        {
        }
          
        private void StartCheck_TapTapAnticrackSDKInfo()
        {
// ReSharper disable once SuspiciousTypeConversion.Global
            PELTAROTaptapAnticrackHandler.instance.Init();
        }

        private void Init_UCAnticrackSDKInfo(Hashtable args, Action<AnticrackSDKInfo, ResultEnum, Hashtable> callback)
	    {
        }

        private void StartCheck_UCAnticrackSDKInfo()
        {
#if LOG_CISANTICRACK
			AnticrackManager.Log("start uc check license");
#endif
        }
    }
}
