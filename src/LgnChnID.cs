/// <summary>
/// Login channel IDs with explicit values; None is 0 and Guest is 99.
/// </summary>
public enum LgnChnID
{
	None		= 0,
	SandBox		= 1,	
	GPGS		= 2,
	GameCenter	= 3,
	Guest		= 99
}
