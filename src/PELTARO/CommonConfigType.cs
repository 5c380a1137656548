namespace PELTARO
{
	/// <summary>
	/// Whether a common config entry is for the editor only or ships in the runtime config.
	/// </summary>
	public enum CommonConfigType
	{
		EditorConfig,
		RuntimeConfig,
	}
}
