namespace PELTARO
{
	/// <summary>
	/// The analytics providers; each name is also the name of its info class and the suffix of
	/// its handlers in AnalyticsManager.
	/// </summary>
	public enum GASDKEnum
	{
		GoogleGASDKInfo,
		UMengGASDKInfo,
		FirebaseGASDKInfo,
		AdjustGASDKInfo,
		DummyGASDKInfo,
		GameGASDKInfo,
	}
}
