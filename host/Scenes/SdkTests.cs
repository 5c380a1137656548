// The framework's own test scenes, each an object holding its test script, reached only with the start's --scene
// option: GATest and IAPTest (buttons wired to their methods: `send`), AnticrackTest, LocalNotificationTest and
// qrlaunchTest (OnGUI buttons and labels: `press`, `show`), SupplementarySample with the locale sample beside it.
// A test scene runs in a build whose common config turns on the SDKs it tries; the builder turns those on.
using PELTARO;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		internal static readonly string[] SdkTests = { "GATest", "IAPTest", "AnticrackTest", "LocalNotificationTest", "SupplementarySample", "qrlaunchTest" };

		static void RegisterSdkTests()
		{
			Engine.sceneBuilders["GATest"] = () => Obj<GATest>("GATest");
			Engine.sceneBuilders["IAPTest"] = () => Obj<IAPTest>("IAPTest");
			Engine.sceneBuilders["AnticrackTest"] = () =>
			{
				AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.TapTapAnticrackSDKInfo).IsActive = true;
				AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo).IsActive = true;
				Obj<AnticrackTest>("AnticrackTest");
			};
			Engine.sceneBuilders["LocalNotificationTest"] = () => Obj<LocalNotificationTest>("LocalNotificationTest");
			Engine.sceneBuilders["SupplementarySample"] = () =>
			{
				SupplementaryManager.instance.GetSDKInfo(SupplementarySDKEnum.LocaleInfoSupplementarySDKInfo).IsActive = true;
				Obj<SupplementarySample>("SupplementarySample");
				Obj<LocaleInfoTest>("LocaleInfoTest");
			};
			Engine.sceneBuilders["qrlaunchTest"] = () => Obj<qrlaunchTest>("qrlaunchTest");
		}
	}
}
