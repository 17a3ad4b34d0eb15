/// <summary>
/// Startup modes in order: GoogleCI = 0, Logo, ObbDown, End.
/// </summary>
public enum InitMode
{
	GoogleCI = 0,
	Logo,
	ObbDown,
	End,
}
