/// <summary>
/// The player stat an event choice depends on; the numbers are the ones GameController switches on.
/// </summary>
public enum Attributes
{
	None = 0,
	str = 1,
	agl = 2,
	inte = 3,
	con = 4
}
