namespace PELTARO
{
	/// <summary>
	/// The kinds of remote configuration; the name is sent as the ConfigType header.
	/// </summary>
	public enum ConfigureEnum
	{
		GameConfig,
		FrameworkConfig,
	}
}
