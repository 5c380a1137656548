namespace PELTARO
{
	/// <summary>
	/// The store channel the build is made for, parsed by name from the common config.
	/// </summary>
	public enum GameChannel
	{
		iOS,
		GooglePlay,
		UC,
		OPPO,
		DownJoy,
		TapTap,
	}
}
