namespace PELTARO
{
	/// <summary>
	/// The purchase providers; each name is also the name of its info class (where one exists)
	/// and the suffix of its handlers in IAPManager.
	/// </summary>
	public enum IAPSDKEnum
	{
		DummyIAPSDKInfo,
		HuaWeiIAPSDKInfo,
		YiJieIAPSDKInfo,
		UnityIAPSDKInfo,
		OppoIAPSDKInfo,
		JinLiIAPSDKInfo,
		WDJIAPSDKInfo,
		UCIAPSDKInfo,
	}
}
