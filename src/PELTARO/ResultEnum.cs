namespace PELTARO
{
	/// <summary>
	/// The outcome an SDK reports to an Init callback. Callers spell each outcome two ways; the
	/// two names are one value.
	/// </summary>
	public enum ResultEnum
	{
		Fail,
		Failed = Fail,
		Ok,
		OK = Ok,
	}
}
