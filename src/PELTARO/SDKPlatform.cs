namespace PELTARO
{
	/// <summary>
	/// Platform flags OR-ed into BaseSDKInfo.AvailablePlatform; each is its own bit.
	/// </summary>
	public static class SDKPlatform
	{
		public const int Android = 1;
		public const int iOS = 2;
		public const int PC = 4;
		public const int EditorWindows = 8;
	}
}
