namespace PELTARO
{
	/// <summary>
	/// Build-type flags for BaseSDKInfo.AvailableType used by the supplementary infos; each is its
	/// own bit.
	/// </summary>
	public static class BuildType
	{
		public const int Release = 1;
	}
}
