namespace PELTARO
{
	/// <summary>
	/// The answer of a licence check. The handlers report a pass as Allow and the game tests for
	/// Valid: the two names are one value. The default value is Fail, so an unset state never
	/// passes.
	/// </summary>
	public enum AnticrackState
	{
		Fail,
		Allow,
		Valid = Allow,
		NotAvailable,
		Retry,
		GoToStore,
	}
}
