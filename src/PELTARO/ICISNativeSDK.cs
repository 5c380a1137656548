namespace PELTARO
{
	/// <summary>
	/// A handler that talks to a native SDK; Init loads the native side.
	/// </summary>
	public interface ICISNativeSDK
	{
		void Init();
	}
}
