/// <summary>
/// Kind of advertisement being shown; only its name is sent with the analytics events.
/// </summary>
public enum ADType
{
	None,
	MoreChance,
	MoreFood
}
