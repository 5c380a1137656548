namespace PELTARO
{
	/// <summary>
	/// The licence-check providers; each name is also the name of its info class and the suffix
	/// of its handlers in AnticrackManager.
	/// </summary>
	public enum AnticrackSDKEnum
	{
		DummyAnticrackSDKInfo,
		TapTapAnticrackSDKInfo,
		GooglePlayAnticrackSDKInfo,
		UCAnticrackSDKInfo,
	}
}
