/// <summary>
/// How a buff stat applies: None = 0, Per or Fixed.
/// </summary>
public enum BuffStatType
{
    None = 0,
    Per,
    Fixed
}
