// Stand-in for the device's class loader: the Java classes this device has, registered by Java name for the engine's
// bridge (AndroidJavaClass); every other name is missing, as on a device that lacks it.
using UnityEngine;

namespace Android
{
	internal static class JavaClasses
	{
		// Called by the engine's Reset: the classes again, and their state as on a fresh start.
		internal static void Reset()
		{
			AndroidJavaObject.classes.Clear();
			AndroidJavaObject.classes["com.unity3d.player.UnityPlayer"] = () => new UnityPlayer();
			AndroidJavaObject.classes["com.peltaro.supplementary.GoogleLicensingHelper"] = () => new GoogleLicensingHelper();
			AndroidJavaObject.classes["com.peltaro.supplementary.TaptapAntiCrackSDK"] = () => new TaptapAntiCrackSDK();
			AndroidJavaObject.classes["com.peltaro.android.PELTARONotifyAlarm"] = () => new PELTARONotifyAlarm();
			AndroidJavaObject.classes["com.peltaro.supplementry.QRLaunchActivity"] = () => new QRLaunchActivity();
			AndroidJavaObject.classes["com.peltaro.supplementary.RatingSupplementarySDK"] = () => new RatingSupplementarySDK();
			AndroidJavaObject.classes["com.peltaro.supplementary.PELTAROLocale"] = () => new PELTAROLocale();
			PELTARONotifyAlarm.alarms.Clear();
			PELTARONotifyAlarm.cancelled.Clear();
			QRLaunchActivity.launchUrl = null;
			QRLaunchActivity.started = false;
			RatingSupplementarySDK.openedPage = null;
		}
	}
}
