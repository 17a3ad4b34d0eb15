/// <summary>
/// IDs with explicit values: None 0, SandBox 1, Google 2, Apple 3.
/// </summary>
public enum MaketID
{
	None = 0,
	SandBox = 1,
	Google = 2,
	Apple = 3
}
