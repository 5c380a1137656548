namespace PELTARO
{
	/// <summary>
	/// Build-type flags for BaseSDKInfo.AvailableType; each is its own bit.
	/// </summary>
	public static class SDKType
	{
		public const int normal = 1;
	}
}
