/// <summary>
/// Platform a MacroDefineAttribute applies to.
/// </summary>
public enum MacroPlatform
{
	All,
	Android,
	iOS
}
