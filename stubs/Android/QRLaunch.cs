// Stand-in for the QR launch SDK's Java class com.peltaro.supplementry.QRLaunchActivity: when the app was opened from
// a QR code's link (launchUrl, given only by a test; none by default), InitQRLaunch hands that link to the game's
// handler on a later frame.
namespace Android
{
	internal sealed class QRLaunchActivity
	{
		internal static string launchUrl;
		internal static bool started;

		internal static void InitQRLaunch()
		{
			started = true;
			if (launchUrl != null)
				UnityPlayer.UnitySendMessage("CISQRcodeHandler", "UrlHandler", launchUrl);
		}
	}
}
