// Stand-ins for the licence services' Java SDKs, com.peltaro.supplementary.GoogleLicensingHelper (Google Play
// licensing) and com.peltaro.supplementary.TaptapAntiCrackSDK (TapTap): no licence service is reachable here and no
// copy is licensed, so both always refuse, on a later frame, to the handler object the game made.
namespace Android
{
	internal sealed class GoogleLicensingHelper
	{
		// The licensing service answers "not licensed", which the helper reports as "gotostore".
		internal static void CheckNow(string publicKey)
		{
			UnityPlayer.UnitySendMessage("GoogleLicensingHelper", "LicensingHandler", "gotostore");
		}
	}

	internal sealed class TaptapAntiCrackSDK
	{
		internal static void InitTaptapAntiCrack()
		{
			UnityPlayer.UnitySendMessage("PELTAROTaptapAnticrackHandler", "LicenseHandler", "FAIL");
		}
	}
}
