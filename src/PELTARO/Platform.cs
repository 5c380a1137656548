namespace PELTARO
{
	/// <summary>
	/// Platform flags OR-ed into BaseSDKInfo.AvailablePlatform by the supplementary infos; each is
	/// its own bit.
	/// </summary>
	public static class Platform
	{
		public const int Android = 1;
		public const int iOS = 2;
	}
}
