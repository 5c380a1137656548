namespace PELTARO
{
	/// <summary>
	/// The supplementary SDKs; each name is also the name of its info class and the suffix of its
	/// handlers in SupplementaryManager.
	/// </summary>
	public enum SupplementarySDKEnum
	{
		DummySupplementarySDKInfo,
		QRLaunchSupplementarySDKInfo,
		QRScanSupplementarySDKInfo,
		RatingSupplementarySDKInfo,
		LocaleInfoSupplementarySDKInfo,
		ImagePickerSupplementarySDKInfo,
		LocalNotificationSupplementarySDKInfo,
		FacebookAdvertisingSupplementarySDKInfo,
	}
}
